/*
 * Fills the name, age and introduction labels for a character; SetAlbum just forwards to
 * SetBoyProfile.
 */
using UnityEngine;

public class RecordDateBoyProfile : MonoBehaviour {

    private const string PROFILE_HEADER = "PROFILE_{0}";

    public UILabel boyNameLabel;

    public UILabel boyAgeLabel;

    public UILabel boyIntroduceLabel;

    public void SetAlbum(CommonDefine.eCharacterType _boyType) {
        SetBoyProfile(_boyType);
    }

    public void SetBoyProfile(CommonDefine.eCharacterType _boyType) {
        boyNameLabel.text = GameBase.Instance.dataManager.characterData.GetBoyName(_boyType);
        // "COMMON_YEAR" is a localized format string that receives the numeric age as {0}.
        boyAgeLabel.text = string.Format(Localization.Get("COMMON_YEAR", true), GameBase.Instance.dataManager.characterData.GetBoyAge(_boyType));
        // The introduction text key is "PROFILE_" followed by the enum name.
        boyIntroduceLabel.text = Localization.Get(string.Format(PROFILE_HEADER, _boyType), true);
    }
}
