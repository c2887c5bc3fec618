/*
 * Drives a menu scene. On load it clears the stored level and vehicle choices and shows the main
 * panel. On every launch except one flagged as first, it initializes the AdMob controller and
 * sometimes shows an interstitial ad; it also initializes billing. Escape clears the selection and
 * steps back one panel, and a click clears the first-start flag and quits.
 */
using UnityEngine;
using System;

public class ExitButton : MonoBehaviour
{
    private const string MY_INTERSTETIAL_ID = "ca-app-pub-0000000000000000/0000000000";

    public UIPanel main_panel;
    public UIPanel options_panel;
    public UIPanel choose_mode_panel;
    public UIPanel choose_level_panel;
    public UIPanel choose_vehicle_panel;
    public UIPanel purchase_panel;

    public UITexture selected_level_texture;
    public UITexture selected_texture_p1;
    public UITexture selected_texture_p2;
    public UITexture selected_texture_both;

    private void Awake()
    {
        AndroidNative.enableImmersiveMode();
        PlayerPrefs.SetInt("selected_level", 0);
        PlayerPrefs.SetInt("p1_vehicle", 0);
        PlayerPrefs.SetInt("p2_vehicle", 0);
        main_panel.animation.Play("showpanel");

        // The flag reads 0 on the first launch and after OnClick deletes it, so that launch sets
        // it and skips the ad path.
        if (PlayerPrefs.GetInt("fstart", 0) == 0) //fstart == 0
        {
            PlayerPrefs.SetInt("fstart", 1);
        }
        else
        {
            if (!SA_Singleton<AndroidAdMobController>.instance.IsInited)
            {
                SA_Singleton<AndroidAdMobController>.instance.Init(MY_INTERSTETIAL_ID);
            }
            
            // Range with int arguments excludes the maximum, giving 0 to 6, so an ad starts on
            // about one launch in seven.
            if (UnityEngine.Random.Range(0, 7) == 5) SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
        }

        if (!GameBillingManagerExample.isInited)
        {
            GameBillingManagerExample.init(); 
        }
    } //Awake

    
    private void Start()
    {
        RefreshCoins();
    }
    
    private void UnselectAll()
    {
        selected_level_texture.enabled = false;
        selected_texture_p1.enabled = false;
        selected_texture_p2.enabled = false;
        selected_texture_both.enabled = false;

        PlayerPrefs.SetInt("selected_level", 0);
        PlayerPrefs.SetInt("p1_vehicle", 0);
        PlayerPrefs.SetInt("p2_vehicle", 0);
    } //UnselectAll

    private void ResetData()
    {
    } //ResetData

    public void AddCoins()
    {
        // Adds 5000 to the stored total, for example 1200 becomes 6200, then redraws the labels
        // before closing the purchase panel.
        PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + 5000);
        RefreshCoins();
        FindObjectOfType<ClosePanelButton>().ClosePurchasePanel();
    } //AddCoins



    public void RefreshCoins()
    {
        // For 6200 coins this builds "[EF0000]6200[-]", where the trailing "[-]" ends the color
        // tag.
        string text_coins = getFormattedCoins(PlayerPrefs.GetInt("coins", 0), "[EF0000]");
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Coins"))
        {
            // Any language other than "English" gets the Russian text.
            if (Localization.instance.currentLanguage == "English")
                go.GetComponent<UILabel>().text = "you have "+ text_coins+" coins";
            else
                go.GetComponent<UILabel>().text = "у вас "+text_coins+" монет";
        }

    } //RefreshCoins

    private string getFormattedCoins(int score, string color)
    {
        return string.Format("{0}{1}[-]", color, score.ToString());
    } //getFormattedCoins

    private void OnClick()
    {
        PlayerPrefs.DeleteKey("fstart");
        Application.Quit(); 
    } //OnClick

    private void Update()
    {
        // The purchase panel is hidden and the selection cleared before the checks, even when only
        // the main panel is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            purchase_panel.alpha = 0f;
            UnselectAll();
            // The checks run in this order and the first panel whose alpha is exactly 1 wins,
            // stepping back vehicle to level to mode to main, and options to main.
            if (options_panel.alpha == 1f) 
            {
                ChangePanel(main_panel, options_panel);
                return;
            }
            else if (choose_mode_panel.alpha == 1f)
            {
                ChangePanel(main_panel, choose_mode_panel);
                return;
            }
            else if (choose_level_panel.alpha == 1f)
            {
                ChangePanel(choose_mode_panel, choose_level_panel);
                return;
            }
            else if (choose_vehicle_panel.alpha == 1f)
            {
                ChangePanel(choose_level_panel, choose_vehicle_panel);
                return;
            }
        }
    } //Update

    /// <summary>
    /// The first argument is shown and the second hidden.
    /// </summary>
    private void ChangePanel(UIPanel in_panel, UIPanel out_panel)
    {
        in_panel.animation.Play("showpanel");
        out_panel.animation.Play("hidepanel");
    } //ChangePanel
} //ExitButton
