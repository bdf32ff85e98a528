/*
 * Upgrade screen that also supplies a badge count of the skills the player can buy now.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSection : Section
{
	/// <summary>
	/// Stays -1 until first computed, and is recomputed on Hide rather than while the section is
	/// open.
	/// </summary>
	int notif = -1;

	public override void Show()
	{
        StoreGeneral.instance.general.Show(true);

        if(SkillList.instance)
        {
            SkillList.instance.Restart();
        }

        base.Show();
    }

    public override void Hide()
    {
        UpdateNotif();
        base.Hide();
    }

    public override int Notifications()
	{
		if (notif < 0)
		{
			UpdateNotif();
		}
		return notif;
	}

    private void UpdateNotif()
    {
        int count = 0;
        for (int i = 0; i < Skills.skillNum; i++)
        {
            Skills.VisualInfo skill = Skills.GetInfo((Skills.Skill)i);
            if (skill.available && skill.unlocked)
            {
                // A skill counts when it is available and unlocked and its cost fits the balance
                // of its own currency, feathers or souls.
                if ((skill.feathers && skill.cost <= Stats.feathers) || (!skill.feathers && skill.cost <= Stats.souls))
                {
                    count++;
                }
            }
        }
        notif = count;
    }
}
