/*
 * Shows a popup that explains a required device permission or reports that it was refused, with
 * text chosen from the device's system language. Open makes the object active, stores an optional
 * callback and fills the UI through SetUI. Close, which OnClick_OK also calls, hides the object
 * and then runs that callback. The callback stays in m_callback until the next Open replaces it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PermissionPopup : MonoBehaviour
{
    /// <summary>
    /// Chooses both the body text and the button: ASK shows the info text with the OK button, End
    /// shows the denied text with the Quit button.
    /// </summary>
    public enum OpenType
    {
        ASK = 0,
        End = 1,
    }

    /// <summary>
    /// Public references assigned on the component; SetUI writes to both Text fields and toggles
    /// both button objects, so all four must be set before Open or SetUI throws.
    /// </summary>
    public GameObject i_objPermissionPopup;
    public GameObject i_objButtonType_OK;
    public GameObject i_objButtonType_Quit;
    public Text i_txtTitle;
    public Text i_txtInfo;

    /// <summary>
    /// Written by Open and run by Close; when it is null, Close only hides. It is not cleared after
    /// running, so a second Close without a new Open runs it again.
    /// </summary>
    System.Action m_callback;

    #region Language : Title
    /// <summary>
    /// Each localized group (title, info, denied) has one constant per supported language; SetUI
    /// takes one set per call, and any unlisted language falls back to the English set.
    /// </summary>
    const string permissionTitle_kor = "<전화 걸기 및 관리>\n-필수권한-";

    const string permissionTitle_eng = "<Phone Calls and Management>\n\n" +
                        "This permission is for identifying devices.";

    const string permissionTitle_jpn = "<「電話をかける」と「管理」>\n\n" +
                                       "端末を識別するための権限です。";

    const string permissionTitle_chinaHans = "<拨打电话与管理>\n\n" +
                                    "识别装置权限。 ";

    const string permissionTitle_chinaHant = "<播打電話與管理>\n\n" +
                                             "識別裝置權限。";

    const string permissionTitle_esp = "<Llamadas de Teléfono y su Gestión>\n\n" +
                                        "Este permiso es para identificar los dispositivos.";

    const string permissionTitle_por = "<Chamada telefônica e gerenciamento>\n\n" +
                                        "Esta permissão é para a identificação de dispositivo.";
    #endregion

    #region Language : Info
    //단말기를 식별 하기 위한 권한입니다.
    //포우 런너 : 퍼피 에서는 이 기능을 위해서만 이 권한을 사용합니다.
    const string permissionInfo_kor = "단말기를 식별 하기 위한 권한입니다.\r\n포우 런너 : 퍼피 에서는 이 기능을 위해서만 이 권한을 사용합니다.";
    /// <summary>
    /// Info strings appear only when the popup is opened with ASK.
    /// </summary>
    const string permissionInfo_eng = "This permission is for identifying devices.\n\nPaw Runner : Puppy only uses this permission for this purpose.";
    const string permissionInfo_jpn = "Paw Runner : Puppy ではこの機能のためにのみこの権限を使用します。";
    const string permissionInfo_chinaHans = "仅于Paw Runner : Puppy Punch此功能使用此权限。";
    const string permissionInfo_chinaHant = "僅於Paw Runner : Puppy 此功能使用此權限。";
    const string permissionInfo_esp = "Paw Runner : Puppy solo usa este permiso para este propósito.";
    const string permissionInfo_por = "Paw Runner : Puppy só usa essa permissão para esta finalidade.";
    #endregion

    #region Language : Denied
    /// <summary>
    /// Denied strings appear only when the popup is opened with End.
    /// </summary>
    const string permissionDenied_kor = "권한 설정이 취소되었습니다.\n" +
                                        "게임 이용을 위해서는 권한 설정이 필요합니다.";

    const string permissionDenied_eng = "Assess setting cancelled.\n" +
                                        "In order to play the game, the necessary assess must be granted.";

    const string permissionDenied_jpn = "査定設定がキャンセルされました。\n" +
                                        "ゲームをプレイするには、必要な評価が与えられている必要があります。";

    const string permissionDenied_chinaHans = "取消权限设定，\n" +
                                              "为使用游戏需设定权限。";

    const string permissionDenied_chinaHant = "取消權限設定，\n" +
                                              "為使用遊戲需設定權限。";

    const string permissionDenied_esp = "Cancelado la Configuración de la Evaluación.\n" +
                                        "Para jugar al juego, se deben autorizar las evaluaciones necesarias.";

    const string permissionDenied_por = "Configuração de autorização foi cancelado.\n" +
                                        "Para jogar o jogo, precisa configurar a autorização.";
    #endregion

    /// <summary>
    /// The object is activated before SetUI fills it, and callBack overwrites any earlier callback,
    /// even with null.
    /// </summary>
    public void Open(OpenType openType, System.Action callBack = null)
    {
        gameObject.SetActive(true);
        Debug.LogError(openType.ToString());
        m_callback = callBack;
        SetUI(openType);
    }

    /// <summary>
    /// Deactivation comes before the callback, so a callback that calls Open again leaves the popup
    /// visible with its new content.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        if (m_callback != null)
        {
            m_callback();
        }
    }

    /// <summary>
    /// Example: with Application.systemLanguage set to French no case matches, so the default
    /// branch sets English title, info and denied text.
    /// </summary>
    void SetUI(OpenType openType)
    {
        string title = string.Empty;
        string info = string.Empty;
        string denied = string.Empty;

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Korean:
                title = permissionTitle_kor;
                info = permissionInfo_kor;
                denied = permissionDenied_kor;
                break;
            case SystemLanguage.Japanese:
                title = permissionTitle_jpn;
                info = permissionInfo_jpn;
                denied = permissionDenied_jpn;
                break;
            case SystemLanguage.ChineseSimplified:
                title = permissionTitle_chinaHans;
                info = permissionInfo_chinaHans;
                denied = permissionDenied_chinaHans;
                break;
            case SystemLanguage.ChineseTraditional:
                title = permissionTitle_chinaHant;
                info = permissionInfo_chinaHant;
                denied = permissionDenied_chinaHant;
                break;
            case SystemLanguage.Spanish:
                title = permissionTitle_esp;
                info = permissionInfo_esp;
                denied = permissionDenied_esp;
                break;
            case SystemLanguage.Portuguese:
                title = permissionTitle_por;
                info = permissionInfo_por;
                denied = permissionDenied_por;
                break;
            default:
                title = permissionTitle_eng;
                info = permissionInfo_eng;
                denied = permissionDenied_eng;
                break;
        }

        i_txtTitle.text = title;
        // Any value other than ASK, End included, shows the denied text.
        if (openType == OpenType.ASK)
        {
            i_txtInfo.text = info;
        }
        else
        {
            i_txtInfo.text = denied;
        }

        Debug.LogError(i_txtInfo.text + " / " + openType.ToString());

        // Each of the two defined values shows exactly one button; a value outside both would hide
        // both.
        i_objButtonType_OK.SetActive(openType == OpenType.ASK);
        i_objButtonType_Quit.SetActive(openType == OpenType.End);
    }

    /// <summary>
    /// Confirming only closes, so all follow-up work happens in the callback passed to Open.
    /// </summary>
    public void OnClick_OK()
    {
        Close();
    }
}
