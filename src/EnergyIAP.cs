/*
 * Drives the energy store popup and the free-energy offer popup. Both share
 * GameManager.isEnergyPopupOpen, so only one opens at a time, and either Hide method clears the
 * flag. Opening the store popup fills it from the saved energy count, choosing the heading text
 * and sprite, and refreshes the localized prices from the purchaser. The purchase buttons and the
 * rewarded ad button pass straight on to the purchaser and advertisement singletons.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// For Offerwall Energy
public class EnergyIAP : MonoBehaviour
{
    public GameObject Popupobj;
    public GameObject EnergyOfferPopupobj;
    public Text TimerText;
    public GameObject TopTextContent;
    public GameObject NextEnergySectionObj;
    public GameObject InfoSectionObj;
    public Sprite[] EthanImageExpressions;
    public Image EthanImage;

    public Text InfiniteCurrencyOriginalText;
    public Text InfiniteCurrencyText;

    /// <summary>
    /// Set in Awake. EnergyManager reads it, after a null check, to mirror its countdown text and
    /// to open the store popup.
    /// </summary>
    public static EnergyIAP EnergyIAPref;

    // Use this for initialization
    void Awake()
    {
        EnergyIAPref = this;

    }
    void Start()
    {
        // Both popups start hidden, which also resets the shared open flag.
        HidePopup();
        HideEnergyFreePopup();
        SetLocalizedCurrencyText();
    }

    private void SetLocalizedCurrencyText()
    {
        // Skipped while the purchaser is absent. ConfigurePopup calls this again on each opening,
        // so the prices appear once the purchaser exists.
        if (Purchaser.purchaserRef != null)
        {
            InfiniteCurrencyOriginalText.text = Purchaser.purchaserRef.GetLocalizedInfiniteOriginalPrice();
            InfiniteCurrencyText.text = Purchaser.purchaserRef.GetLocalizedInfinitePrice();
        }
    }

    public void SetTimerText(string Text_)
    {
        TimerText.text = Text_;

    }

    public void ShowPopup()
    {
        if (!GameManager.isEnergyPopupOpen)
        {
            Popupobj.SetActive(true);
            GameManager.isEnergyPopupOpen = true;
            ConfigurePopup();
        }
    }

    public void HidePopup()
    {

        GameManager.isEnergyPopupOpen = false;
        Popupobj.SetActive(false);
    }

    public void ShowEnergyFreePopup()
    {
        if (!GameManager.isEnergyPopupOpen)
        {
            EnergyOfferPopupobj.SetActive(true);
            GameManager.isEnergyPopupOpen = true;
        }
    }
    public void HideEnergyFreePopup()
    {
        EnergyOfferPopupobj.SetActive(false);
        GameManager.isEnergyPopupOpen = false;
    }

    private void ConfigurePopup()
    {
        SetLocalizedCurrencyText();
        // At 3 or more energy, the next-energy section is hidden and the info section is shown.
        if (SaveManager.SaveManagerRef.EnergyCount >= 3)
        {
            NextEnergySectionObj.SetActive(false);
            InfoSectionObj.SetActive(true);
        }

        // A count of zero or below picks the tired text and sprite 1; any other count picks the
        // store text and sprite 0.
        if (SaveManager.SaveManagerRef.EnergyCount <= 0)
        {
            TopTextContent.GetComponent<Text>().text = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("ETHAN_TIRED", SaveManager.SaveManagerRef.GetLanguage());
            EthanImage.sprite = EthanImageExpressions[1];
        }
        else
        {
            TopTextContent.GetComponent<Text>().text = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("ENERGY_STORE", SaveManager.SaveManagerRef.GetLanguage());
            EthanImage.sprite = EthanImageExpressions[0];
        }
    }

    public void BuyInfinitepack()
    {

        Purchaser.purchaserRef.BuyInfiniteEnergyPack();
    }
    public void BuyRefillpack()
    {
        Debug.Log("BuyRefillpack");
        Purchaser.purchaserRef.BuyRefillEnergyPack();

    }

    public void ShowRewardedAD()
    {
        if (Advertisment.AdvertismentManagerRef != null)
        {
            Advertisment.AdvertismentManagerRef.ShowRewardedAds();

            // The analytics event is logged only after an ad was requested, and only when the
            // analytics agent exists.
            if (GameAnalyticsScript.FlurryAgent != null)
            {
                GameAnalyticsScript.FlurryAgent.service.LogEvent("IAP_WATCHVIDEO_PRESSED");
            }
        }
    }
}
