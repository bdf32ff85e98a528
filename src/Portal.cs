/*
 * Runs a level portal that hands the player over to Control.Transition on entry. While the player
 * or a Satan-tagged object overlaps it, the first or second child is shown and slid to that
 * object's x, so a marker tracks each of them along the portal.
 */
using UnityEngine;

public class Portal : Entity
{
	public bool cinematic;

    public override void OnEnable()
    {
        base.OnEnable();
        // Both markers start hidden on each reuse, and either fire or fire2 is shown depending on
        // whether bonus visuals are on.
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        transform.Find("fire").gameObject.SetActive(!LevelSystem.instance.onBonusVisually);
        transform.Find("fire2").gameObject.SetActive(LevelSystem.instance.onBonusVisually);
    }

    public override Vector3 MoveUpdate()
    {
		Vector3 pos;
		// A cinematic portal stays where it is instead of following the base movement.
		if (cinematic)
			pos = transform.position;
		else
			pos = base.MoveUpdate();
		
		return pos;
    }

    public void OnTriggerEnter2D(Collider2D _info)
    {
        if (_info.gameObject.tag == "Player")
        {
            // This runs on each new entry of the player, while the marker updates run for as long
            // as the overlap lasts.
            Control.instance.Transition(gameObject);
        }
    }

    public void OnTriggerStay2D(Collider2D _info)
    {
        if (_info.gameObject.tag == "Player")
        {
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(0).transform.position
                = new Vector3(
                        _info.transform.position.x,
                        transform.GetChild(0).transform.position.y,
                        transform.GetChild(0).transform.position.z);
        }

        if (_info.gameObject.tag == "Satan")
        {
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(1).transform.position
                = new Vector3(
                        _info.transform.position.x,
                        transform.GetChild(1).transform.position.y,
                        transform.GetChild(1).transform.position.z);
        }
    } 
}
