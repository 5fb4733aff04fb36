/*
 * Shows one modal message with either OK and Cancel or a lone centered OK, and forwards the choice
 * to the callbacks from the latest show. Each call replaces both callbacks, so an earlier caller
 * whose window was never answered gets no reply.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BRIVONOR;

public class ComfirmWindows : Singleton<ComfirmWindows>
{
    public enum ComfirmWindowsType
    {
        YesNoOptionWindows,
        ComfirmWindows
    }

    #region UI_REFERENCE
    [Header("UI Reference")]
    public GameObject windowsRoot;
    public Text txtDesciption;
    public Button btnOK;
    public Button btnCancel;
    #endregion

    Callback OKCallback;
    Callback CancelCallback;

    float originalRectX_OK;

    public override void Awake()
    {
        base.Awake();

        // Kept so the two-button layout can put OK back after the single-button layout moved it to
        // x 0.
        originalRectX_OK = btnOK.GetComponent<RectTransform>().anchoredPosition.x;

        btnOK.onClick.AddListener(OnSelectOK);
        btnCancel.onClick.AddListener(OnSelectCancel);

        windowsRoot.SetActive(false);
    }

    //=== METHODS ===
    public void ShowComfirmWindows(string strDescription, Callback onOK, Callback onCancel, ComfirmWindowsType windowsType = ComfirmWindowsType.YesNoOptionWindows)
    {
        switch (windowsType)
        {
            case ComfirmWindowsType.ComfirmWindows:
                btnCancel.gameObject.SetActive(false);
                btnOK.GetComponent<RectTransform>().SetRectX(0);
                break;
            case ComfirmWindowsType.YesNoOptionWindows:
                btnCancel.gameObject.SetActive(true);
                btnOK.GetComponent<RectTransform>().SetRectX(originalRectX_OK);
                break;
        }

        txtDesciption.text = strDescription;

        // Either callback may be null; selecting that button then only closes the window.
        OKCallback = onOK;
        CancelCallback = onCancel;

        windowsRoot.SetActive(true);
    }

    //=== HANDLE SELECT ===
    void OnSelectOK()
    {
        // The window closes before the callback runs, so a callback may reopen it with new text
        // without being hidden afterwards.
        windowsRoot.SetActive(false);
        if (OKCallback != null)
        {
            OKCallback();
        }
    }

    public void OnSelectCancel()
    {
        windowsRoot.SetActive(false);
        if (CancelCallback != null)
        {
            CancelCallback();
        }
    }

    public override void OnSceneUnloaded(Scene scene)
    {
    }
}
