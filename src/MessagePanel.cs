/*
 * Shows one of six child panels on a single dialog: the plain message, the slice tutorial, the
 * congratulation, two mode tutorials and the connection notice. Each display method turns exactly
 * one of them on and the rest off. Active registers the dialog with BackButton and Deactive
 * releases it. Back presses and Close both fire the animator's "Close" trigger.
 */
using UnityEngine;
using UnityEngine.UI;
public class MessagePanel : MonoBehaviour, OnBack, ICleanable
{
    [SerializeField] private Text header, body, footer;
    [SerializeField] private GameObject messagePanel,
        tutPanel, congratPanel, mode2TutPanel,
        mode1TutPanel, connectionPanel;
    [SerializeField] private Text header2, body2, footer2;
    [SerializeField] private Text sliceText, massText;
    [SerializeField] private Image blockImage, blockImage2;

    public void Clean()
    {
    }

    // Use this for initialization
    private void Start()
    {
    }

    public void Deactive()
    {
        // BackButton is released before the object is turned off.
        BackButton.Instance.Done();
        gameObject.active = false;
    }

    public void Active()
    {
        BackButton.Instance.SetUp(this);
        gameObject.active = true;
    }

    /// <summary>
    /// ToHtmlStringRGBA yields eight hex digits for RGBA, and the "#" prefix makes the result fit a
    /// rich-text color tag.
    /// </summary>
    private static string HexConverter(Color c)
    {
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }

    public void Connection()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = false;
        congratPanel.active = false;
        mode1TutPanel.active = false;
        connectionPanel.active = true;
    }

    public void Mode1Tut()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = false;
        congratPanel.active = false;
        mode1TutPanel.active = true;
        connectionPanel.active = false;
    }

    public void Mode2Tut(int max, Color color)
    {
        //Level is the current level at normal mode
        sliceText.text = "<size=10>new mode</size>\ndrop <color=" + HexConverter(Controller.Instance.themeMaterials[(PrefInfo.GetSelectedLevel(GameMode.normal) - 1) / Controller.totalLevelPerChapter].color) + ">" + max + "%</color> of";
        blockImage2.color = color;
        blockImage.color = color;
        massText.text = "0/" + max;

        messagePanel.active = false;
        tutPanel.active = false;
        mode2TutPanel.active = true;
        congratPanel.active = false;
        mode1TutPanel.active = false;
        connectionPanel.active = false;
    }

    public void MaxSliceTUt(int current, int max)
    {
        // Reuses sliceText, the same label Mode2Tut writes, as a "current/max" counter.
        sliceText.text = current + "/" + max;
        messagePanel.active = false;
        tutPanel.active = true;
        mode2TutPanel.active = false;
        mode1TutPanel.active = false;
        congratPanel.active = false;
        connectionPanel.active = false;
    }

    public void Congrat()
    {
        messagePanel.active = false;
        tutPanel.active = false;
        congratPanel.active = true;
        mode1TutPanel.active = false;
        mode2TutPanel.active = false;
        connectionPanel.active = false;
    }
    //message panel
    public void SetUp(string header = "", string body = "", string footer = "...")
    {
        // Each text goes to both label sets, so either layout shows the same message; the footer
        // defaults to "...".
        this.header.text = header2.text = header;
        this.body.text = body2.text = body;
        this.footer.text = footer2.text = footer;

        messagePanel.active = true;
        congratPanel.active = false;
        tutPanel.active = false;
        connectionPanel.active = false;
        mode1TutPanel.active = false;
        mode2TutPanel.active = false;
    }

    public void Back()
    {
        // The animator's "Close" trigger runs the closing; this method does not deactivate the
        // object itself.
        GetComponent<Animator>().SetTrigger("Close");
    }

    public void Close()
    {
        SoundManager.Instance.PlaySFX(SFX.clickSFX, 1f);
        Back();
        // Unlike OnBack, Close also plays a click and tells BackButton to go back with false.
        BackButton.Instance.Back(false);
    }

    public void OnBack()
    {
        Back();
    }
}
