/*
 * A processing overlay that Open and Close show and hide by toggling its game object; Setup sets
 * its localized label.
 */
using TMPro;
using UnityEngine;

public class ProcessingPopup : MonoBehaviour
{
    public TextMeshProUGUI  processingTxt;
    public void Setup() {
        Localizer.str(this.processingTxt, "processing");
    }

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Open() {
        this.gameObject.SetActive(true);
    }

    public void Close() {
        Debug.Log("Should have closed...");
        this.gameObject.SetActive(false);
    }
}
