/*
 * MonoBehaviour that first eases its object from the starting height up to a fixed height over
 * enterAnimMax seconds. It then bobs up and down. While Control.dead is false, it moves between
 * the three Flow lanes on a repeating countdown and fires fireballs from the pool. Awake publishes
 * the object as the static instance.
 */
using UnityEngine;

public class Luci : MonoBehaviour {

	const float enterAnimMax = 3f;
	float enterAnim = enterAnimMax;

	const float height = 4;

	float sinus = Mathf.PI;

	public static Luci instance;

	float originalHeight=4f;

	void Awake(){
		instance = this;
		enterAnim = enterAnimMax;
		originalHeight = transform.position.y;
	}	
	
	int targetLane=1;
	int previousLane=1;
	float nextPosition=0;
	float positionTime=1.5f;

	void Update(){

		if (enterAnim > 0) {
			enterAnim-= Time.deltaTime;

			// Blends between the two heights by SmoothStep of the elapsed fraction, and holds x at
			// 0 during the entry.
			transform.position = Vector3.Lerp(new Vector3(0f,originalHeight,0f), new Vector3(0f, height, 0f),Mathf.SmoothStep(0f, 1f, 1f-(enterAnim / enterAnimMax)));
			
			if(enterAnim<=0){
				nextPosition = positionTime;
			}


		} else {


			Vector3 pos = transform.position;
			
			sinus+= (Time.deltaTime/2f);
			pos.y = height + Mathf.Sin(sinus)*0.5f;
			

			if(!Control.dead){
				float prev = nextPosition;
				nextPosition-=Time.deltaTime;
				// With positionTime 1.5, a shot fires when the countdown crosses 0.75 and again
				// when it drops below 0. At that point the next lane is drawn from 0..2 (upper
				// bound exclusive) until it differs from the previous lane.
				if(nextPosition<positionTime*0.5f && prev>=positionTime*0.5f){
					Shoot();
				}
				if(nextPosition<0f){
					Shoot();
					nextPosition = positionTime;
					previousLane = targetLane;
					do{
						targetLane = Random.Range(0,3);
					}while(targetLane==previousLane);

				}
				if(nextPosition>(positionTime*0.5f)){
					// The lane move happens only in the first half of each cycle: the fraction
					// runs from 0 at 1.5 to 1 at 0.75, and after that x stays put.
					pos.x = Mathf.SmoothStep(Flow.GetPos(previousLane), Flow.GetPos(targetLane), 1f-(nextPosition-(positionTime*0.5f))/(positionTime*0.5f));
				}
			}
			
			transform.position = pos;
		

		}
		
	}

	void Shoot(){
		PoolMaster.Spawn ("Entities", "luciFireball", transform.position);
	}
}
