/*
 * Tints the pet sprite through a _HueShift material value taken from the pet's saved color index.
 * It recolors whenever the selected pet changes, and a click moves that pet to the next color and
 * saves it.
 */
using UnityEngine;

public class PetHome : MonoBehaviour {

	int lastPet = -1;

	public void Colorize(){
		if (PetStats.pet != -1){
			int color = PetStats.petColor[PetStats.pet];
			float hueShift = (float)color / PetStats.maxColors;
			GetComponent<SpriteRenderer>().material.SetFloat ("_HueShift" , hueShift);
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
			color = (color +1) % PetStats.maxColors;
			PetStats.petColor[PetStats.pet] = color;
			PetStats.SaveColors();
			Colorize();
		}
	}

}
