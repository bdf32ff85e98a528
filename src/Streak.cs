/*
 * Tracks one pickup combo: the first Pick shows its length on the soul variation, and the Pick
 * that reaches zero pays the bonus.
 */
using UnityEngine;

public class Streak{
	public Streak(int _length){
		remaining = _length;
		origNum = _length;
	}

	public void AddLength(int _length){
		remaining+=_length;
		origNum += _length;
	}

	public void Pick(){
		if(remaining == origNum && Variation.soul!=null){
			Variation.soul.SetIndex(0);
			Variation.soul.SetParam(origNum);
		}
		remaining--;
		if(remaining == 0){
			Control.instance.StreakBonus((int)(origNum * Skills.GetComboBonusRate()));
			Audio.instance.Play(Audio.Clips.Bonus, 1f, Control.instance.player.transform.position.x/Control.limit);
		}
	}

	public void Lost(){
		// Later picks keep the count below zero, so no bonus is paid.
		remaining = -1;
	}

	int remaining;
	int origNum;
}
