using UnityEngine;

public class PetHome : MonoBehaviour {

	int lastPet = -1;

	public void Colorize(){
		if (PetStats.pet != -1){
			int color = PetStats.petColor[PetStats.pet];
			float s = (float)color / 10.0f;
			GetComponent<SpriteRenderer>().material.SetFloat ("_HueShift" , s);
		}
		
	}

	void Update(){
		if (PetStats.pet != lastPet){
			Colorize();
			lastPet = PetStats.pet;
		}
	}

	public void OnMouseUpAsButton(){
		if (PetStats.pet != -1){
			int color = PetStats.petColor[PetStats.pet];
			color = (color +1) % 10;
			PetStats.petColor[PetStats.pet] = color;
			PetStats.SaveColors();
			Colorize();
		}
	}

}
