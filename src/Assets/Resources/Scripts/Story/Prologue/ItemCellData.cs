// UIReuseGrid 한 칸의 데이터
public class ItemCellData
{
	public int Index;
	public string ImgName;
}
