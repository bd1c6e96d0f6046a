/*
 * Fills the four labels of the privacy popup with localized text for the title, policy, terms of
 * service and ad choices.
 */
using TMPro;
using UnityEngine;

public class PolicyPopup : MonoBehaviour
{
    public TextMeshProUGUI  title;
    public TextMeshProUGUI  policy;
    public TextMeshProUGUI  terms;
    public TextMeshProUGUI  choices;
    
    public void Setup() {
        Localizer.str(this.title, "privacy");
        Localizer.str(this.policy, "privacyPolicy");
        Localizer.str(this.terms, "termsOfService");
        Localizer.str(this.choices, "adChoices");
    }
}
