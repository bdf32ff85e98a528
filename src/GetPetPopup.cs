/*
 * Shows a popup announcing a newly won pet over the pinata screen, and hides the pinata object
 * while the popup is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPetPopup : Section
{
    public GameObject pet;
    private int lastPet = -1;

    public void Show(int _pet)
    {
        Audio.instance.Play(Audio.Clips.Prize, 1f, 0f);

        lastPet = _pet;
        // The placeholder {0} in localized text 235 is replaced with the pet's name. _pet also
        // indexes possiblePets, so it must be a valid index there.
        transform.Find("description").GetComponent<Text>().text = Localization.GetText(235, false).Replace("{0}", PetStats.GetName(_pet));
        transform.Find("avatar").GetComponent<Image>().sprite = pet.GetComponent<Pet>().possiblePets[_pet];

        gameObject.SetActive(true);
        StoreGeneral.instance.pinata.pinata.SetActive(false);
    }

    public void Continue()
    {
        Audio.instance.Play(Audio.Clips.Button, 1f, 0f);

        Hide();
        StoreGeneral.instance.pinata.pinata.SetActive(true);
    }

    /// <summary>
    /// This collects the reward, closes both this popup and the pinata section, and opens the
    /// meemos section.
    /// </summary>
    public void Check()
    {
        Pinata.instance.Collect();

        Audio.instance.Play(Audio.Clips.Button, 1f, 0f);

        Hide();
        StoreGeneral.instance.pinata.Hide();
        StoreGeneral.instance.meemos.Show();
    }
}
