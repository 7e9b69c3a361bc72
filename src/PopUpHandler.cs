/*
 * Builds native mobile pop-ups (rate prompt, dialogs, message and preloader) from a title and
 * message, and reacts to their results. A RATED answer on the rate prompt marks the account as
 * reviewed, adds bought and permanent lives, and hides the review button. A YES on the exit dialog
 * quits the application. The preloader is hidden by HidePreloader or by a timer three seconds
 * after it is shown.
 */
using UnityEngine;

public class PopUpHandler : MNFeaturePreview
{
    /// <summary>
    /// Passed to the rate prompt as the Apple app identifier; it is empty unless set in the
    /// Inspector.
    /// </summary>
    public string appleId = string.Empty;
    public string apdroidAppUrl = "https://play.google.com/store/apps/details?id=com.Soltatec.TigerBall";

    private void Awake()
    {
        
    }

    public void SetupRatePopUp(string title, string message)
    {
        MobileNativeRateUs rateus = new MobileNativeRateUs(title, message);
        

        rateus.SetAppleId(appleId);
        rateus.SetAndroidAppUrl(apdroidAppUrl);
        rateus.OnComplete += OnRatePopUpClose;

        // The OnComplete handler is attached before Start, so the result is routed to
        // OnRatePopUpClose.
        rateus.Start();
    }

    public void SetupProDialogue(string title, string message)
    {
        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnProDialogClose;
    }

    public void SetupExitDialogue(string title, string message)
    {
        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnExitDialogClose;
    }

    public void SetupMessage(string title, string message)
    {
        MobileNativeMessage msg = new MobileNativeMessage(title, message);
        msg.OnComplete += OnMessageClose;
    }

    public void SetupPreloader(string title, string message)
    {
        MNP.ShowPreloader(title, message);
        // Called by name through Invoke; no CancelInvoke is made, so it still fires after an
        // earlier HidePreloader.
        Invoke("OnPreloaderTimeOut", 3f);
    }

    public void HidePreloader()
    {
        MNP.HidePreloader();
    }

    void OnPreloaderTimeOut()
    {
        MNP.HidePreloader();
    }

    void OnRatePopUpClose (MNDialogResult result)
    {
        switch(result) {
            case MNDialogResult.RATED:
			 	Account.Instance.SetReviewTrue();
                ShopManager.Instance.BoughtLives++;
                // Ends as the last stage index whose StartScore the highscore reaches, and stays 0
                // if none does. Example: start scores 0, 50 and 150 with a highscore of 120 give
                // 1.
                int iterator = 0;
                for(int i = 0; i < StageManager.Instance.Stage.Length; i++)
                {
                    if(Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore)
                    {
                        iterator = i;
                    }
                }
                PlayerPrefs.SetInt("PERMANENT_LIVES", Account.Instance.PermanentLives() + 1);
                // The bound is inclusive, so stages 0 through iterator each get one permanent. In
                // the example above, stages 0 and 1 get one.
                for (int i = 0; i <= iterator; i++)
                {
                    Account.Instance.AddPermanentsAtStage(i,1,0);
                }
                MenuManager.Instance.ShowReviewButton(false);
            break;

            case MNDialogResult.REMIND:
                
            break;

            case MNDialogResult.DECLINED:
                
            break;
        }
    }

    void OnProDialogClose (MNDialogResult result)
    {
        //parsing result
        switch(result) {
            case MNDialogResult.YES:
            break;
            case MNDialogResult.NO:
            break;
        }
    }

    void OnExitDialogClose (MNDialogResult result)
    {
        //parsing result
        switch(result) {
            case MNDialogResult.YES:
                Application.Quit();
            break;
            case MNDialogResult.NO:
            break;
        }
    }

    void OnMessageClose ()
    {
    }


}
