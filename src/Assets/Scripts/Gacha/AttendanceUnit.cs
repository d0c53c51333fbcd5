// 조공상 출석 데이터 (Datas/SpecialAttendanceData 한 줄)
public class AttendanceUnit
{
	public string SDCharacterType = string.Empty;
	public string PrizeType = string.Empty;
	public string PrizeValue = string.Empty;
}
