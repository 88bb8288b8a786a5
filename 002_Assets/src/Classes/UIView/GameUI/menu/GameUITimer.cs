/*
 * Shows a countdown clock only in PVP fights; each update re-enables the transform and writes the
 * seconds as "00:00:ss".
 */
using UnityEngine;

public class GameUITimer : GameBase {

	UILabel _clock;
	
	void Start () {
		if(GameController.instance.FightMode == EFightMode.PVP){
			sim.enable(transform);
		}else{
			sim.release(transform);	
		}
	}
	
	public void updateTimer(int timer){
		sim.enable(transform);
		
		string remainTime = timer.ToString();
		// Pads to two digits: 7 becomes "07", while 120 stays "120".
		while(remainTime.Length < 2){
			remainTime = "0" + remainTime;
		}
		clock.text = "00:00:" + remainTime;
	}

	UILabel clock{
		get{
			if(_clock == null){
				_clock = (sim.search(this.transform,"timer") as Transform ).GetComponent<UILabel>();
			}
			return _clock;
		}
	}
}
