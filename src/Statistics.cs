/*
 * Statistics screen that fills its text fields from Stats each time it is shown, and offers a
 * share button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Statistics : Section {

    public override void Show()
    {
        base.Show();
        Refresh();
    }

    /// <summary>
    /// Children under single hold per-run bests and children under lifetime hold totals; each path
    /// must match the hierarchy, or Find returns null and the GetComponent call fails.
    /// </summary>
    void Refresh()
    {
        transform.Find("single/vl1").GetComponent<Text>().text = Stats.highscore.ToString();
        transform.Find("single/vl2").GetComponent<Text>().text = Stats.highscoreNSM.ToString();
        // Record distance is floored to whole metres, so 1234.9 shows as 1234m.
        transform.Find("single/vl3").GetComponent<Text>().text = Mathf.FloorToInt(Stats.recordMetros) + "m";
        transform.Find("single/vl4").GetComponent<Text>().text = Stats.recordFevers.ToString();
        transform.Find("single/vl5").GetComponent<Text>().text = Stats.recordSouls.ToString();

        transform.Find("lifetime/vl1").GetComponent<Text>().text = Stats.games.ToString();
        transform.Find("lifetime/vl2").GetComponent<Text>().text = Stats.totalmetros.ToString();
        transform.Find("lifetime/vl3").GetComponent<Text>().text = Stats.totalsouls.ToString();
        transform.Find("lifetime/vl4").GetComponent<Text>().text = Stats.totalfeathers.ToString();
        transform.Find("lifetime/vl5").GetComponent<Text>().text = Stats.totalfevers.ToString();
    }

    public void Share()
    {
        Audio.instance.Play(Audio.Clips.Button, 1, 0);
        SocialSins.instance.StatsPic();
    }
}
