using UnityEngine;

public class Streak{
	public Streak(int _length){
		num = _length;
		origNum = _length;
	}

	public void AddLength(int _length){
		num+=_length;
		origNum += _length;
	}

	public void Pick(){
		if(num == origNum && Variation.soul!=null){
			Variation.soul.SetIndex(0);
			Variation.soul.SetParam(origNum);
		}
		num--;
		if(num == 0){
			Control.instance.StreakBonus((int)(origNum * Skills.GetComboBonusRate()));
			Audio.instance.Play(Audio.Clips.Bonus, 1f, Control.instance.player.transform.position.x/Control.limit);
		}
	}

	public void Lost(){
		num = -1;
	}

	int num;
	int origNum;
}
