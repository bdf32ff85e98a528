/*
 * Runs the character-select screen: a tilted wheel of figures that the player spins by dragging
 * horizontally, with the shown index in the static character and the last unlocked pick in
 * realcharacter. Show finds the buttons and then calls RefreshPetButton, Init, Refresh and
 * RefreshItemsButton in turn. Update eases the wheel toward the pose for character, turns a
 * finished drag into NextCharacter or PrevCharacter, and tints and bobs the figures. Refresh swaps
 * play and buy controls by unlock state, Buy and Confirm complete a purchase, and Hide rolls
 * character back to realcharacter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Home : Section
{
    /// <summary>
    /// The enum order is the index shared by poses, textColors, the wheel children runaN, the
    /// localized names at L.CHARACTER plus index, and Menu's avatars.
    /// </summary>
    public enum Character { Wrath, Greed, Envy, Lust, Sloth, Pride, Gluttony, Luci, Gabrielle }
    public Transform wheel;

    /// <summary>
    /// Wheel z-angle in degrees for each character index; when the wheel sits at poses[i], figure i
    /// is drawn at full brightness in Update.
    /// </summary>
    private readonly float[] poses = new float[] { 0f, 50.8f, 102.7621f, 154.0329f, 206.0108f, 257.5866f, 308.8949f };

    public static Character character;
    /// <summary>
    /// character may be a locked one being browsed; realcharacter changes only when browsing
    /// reaches an unlocked character or a purchase succeeds, and Hide copies it back into
    /// character.
    /// </summary>
    public static Character realcharacter;

    public GameObject runa;
    public GameObject petObject;

    private bool dragging = false;

    /// <summary>
    /// offset is the wheel's z-angle and originalPos the pointer x, both taken when the press
    /// starts, so every drag target is relative to that moment.
    /// </summary>
    private float offset = 0;
    private float originalPos;

    private GameObject playbutton;
    private GameObject buybutton;
    private GameObject confirmbutton;

    public Color[] textColors;
    /// <summary>
    /// One random phase per character, so the figures' bobbing is not in step.
    /// </summary>
    private float[] floatingRand;

    private Camera cam;

    private static Dictionary<string, int> pp;

    public override void Show()
    {
        if (playbutton == null)
        {
            playbutton = transform.Find("play_button").gameObject;
            confirmbutton = transform.Find("confirm_button").gameObject;
            buybutton = transform.Find("buy_button").gameObject;
        }

        floatingRand = new float[Stats.maxCharacters];
        for (int i = 0; i < Stats.maxCharacters; i++)
        {
            floatingRand[i] = UnityEngine.Random.Range(0f, Mathf.PI / 2f);
        }

        StoreGeneral.instance.general.Show(false);

        base.Show();

        this.RefreshPetButton();
        this.Init();
        this.Refresh();
        this.RefreshItemsButton();
    }
    /// <summary>
    /// Shows only the icon group that matches the equipped boost count, using children named
    /// items_button/ij, where i is the group size (1 to 3) and j is the slot. With two boosts
    /// equipped, 20 and 21 show the icons of equip[0] and equip[1]. With zero or more than three,
    /// all six are hidden.
    /// </summary>
    public void RefreshItemsButton()
    {
        int quantity = BoostsStats.equip.Count;

        for(int i=1;i<=3;i++)
        {
            for(int j=0;j<i;j++)
            {
                transform.Find("items_button/" + i.ToString() + j.ToString()).gameObject.SetActive(i == quantity);
                if(i==quantity)
                {
                    transform.Find("items_button/" + i.ToString() + j.ToString()).GetComponent<Image>().sprite = StoreGeneral.instance.powerups.icons[(int)BoostsStats.equip[j]];
                }
            }
        }
    }

    public override int Notifications()
    {
        // One notification per full 10000 souls while any character is still locked, by integer
        // division: 25000 souls gives 2.
        int n = (Stats.UnlockedCharacterCount() < Stats.maxCharacters ? Stats.souls / 10000 : 0);
        n += StoreGeneral.instance.powerups.Notifications() + StoreGeneral.instance.upgrades.Notifications();
        return n;
    }
    public override void Hide()
    {
        // Drops a locked character that was only being browsed, so the selection saved by
        // CharacterSelected is the last unlocked one.
        character = realcharacter;
        Stats.CharacterSelected();
        base.Hide();
        dragging = false;
        runa.SetActive(false);
    }

    public void Powerups()
    {
        Hide();
        StoreGeneral.instance.powerups.Show();
        Audio.instance.Play(Audio.Clips.Button);
    }
    public void Upgrades()
    {
        Hide();
        StoreGeneral.instance.upgrades.Show();
        Audio.instance.Play(Audio.Clips.Button);
    }
    public void Menu()
    {
        StoreGeneral.instance.GoMenu();
        Audio.instance.Play(Audio.Clips.Button);
    }
    private void Start()
    {
        this.Init();
    }

    void Init()
    {
        runa.SetActive(true);
        cam = Camera.main;
        // Sets the rotation directly, with no easing, so the wheel starts on the current pose.
        float z = poses[(int)character];
        wheel.localRotation = Quaternion.Euler(80f, 0, z);
    }

    /// <summary>
    /// Starts a drag by recording the pointer x and the wheel's current z-angle as the base that
    /// Update measures against.
    /// </summary>
    public void OnMouseDownCollider()
    {
        dragging = true;
        originalPos = GetMouse().x;
        offset = wheel.rotation.eulerAngles.z;
        this.Refresh();
    }

    private void Update()
    {
        Vector3 e = GetMouse();
        Vector2 mousePos = new Vector2(e.x, e.y);

        if (this.dragging)
        {
            // With the wheel at z -10, moving the pointer from x 0 to 1 makes Ang return about
            // 354.3, so the target offset - 354.3 equals offset + 5.7; moving it to x -1 gives
            // about 5.7 and a target of offset - 5.7.
            float ang = Ang(originalPos, mousePos.x);

            wheel.rotation = Quaternion.Lerp(wheel.rotation, Quaternion.Euler(80f, 0, offset - ang), Time.smoothDeltaTime * 10f);
        }
        else
        {
            // Without a drag, the wheel eases at half the drag speed toward character's pose; this
            // is how a step from NextCharacter or PrevCharacter animates.
            float z = poses[(int)character];

            wheel.rotation = Quaternion.Lerp(wheel.rotation, Quaternion.Euler(80f, 0, z), Time.smoothDeltaTime * 5f);
        }



        // On release, more than 1 unit of pointer travel right steps to the next character and
        // more than 1 left to the previous one; smaller moves change nothing and the wheel eases
        // back.
        if (Input.GetMouseButtonUp(0) && this.dragging)
        {
            if (originalPos - mousePos.x < -1f)
            {
                this.NextCharacter();
            }
            if (originalPos - mousePos.x > 1f)
            {
                this.PrevCharacter();
            }
            dragging = false;
        }

        for (int i = 0; i < Stats.maxCharacters; i++)
        {
            // dif = (1 - cos(angle from pose i)) / 2, which is 0 at the pose and 1 half a turn
            // away. With the wheel at 50.8, figure 1 has dif 0 and stays white, while figure 0
            // gets cos about 0.632 and dif about 0.18.
            float dif = Mathf.Cos(Mathf.Abs(wheel.localRotation.eulerAngles.z % 360f - poses[i]) * Mathf.Deg2Rad);
            dif *= -1f;
            dif += 1f;
            dif /= 2f;

            wheel.Find("runa" + i.ToString() + "/chibi").GetComponent<SpriteRenderer>().color = Color.Lerp(Color.white, new Color(0.6f, 0.6f, 0.6f), dif);
            // Adds a small sine-weighted step each frame, phase-shifted by floatingRand, so each
            // figure drifts up and down.
            wheel.Find("runa" + i.ToString() + "/chibi").transform.position += Vector3.up * Mathf.Sin(floatingRand[i] + Time.timeSinceLevelLoad * 2f) * 0.0005f;

        }
        wheel.parent.Find("pet").transform.position += Vector3.up * Mathf.Sin(Time.timeSinceLevelLoad) * 0.0006f;
    }
    private void NextCharacter()
    {
        character = (Character)(((int)(character + 1)) % Stats.maxCharacters);

        // A locked character is shown but not selected; realcharacter keeps the previous unlocked
        // one.
        if (Stats.CharacterUnlocked((int)character))
        {
            realcharacter = character;
            Stats.CharacterSelected();
        }
        this.Refresh();
    }
    private void PrevCharacter()
    {
        // Index 0 wraps to Gluttony, the last index with a wheel pose.
        if ((int)character == 0)
        {
            character = Character.Gluttony;
        }
        else
        {
            character = (Character)((int)character - 1);
        }

        if (Stats.CharacterUnlocked((int)character))
        {
            realcharacter = character;
            Stats.CharacterSelected();
        }
        this.Refresh();
    }

    /// <summary>
    /// An unlocked character gets the play and photo buttons; a locked one gets its price on the
    /// buy button, the confirm button and FillMessage's description.
    /// </summary>
    void Refresh()
    {
        if (Stats.CharacterUnlocked((int)character))
        {
            playbutton.SetActive(true);
            buybutton.SetActive(false);
            confirmbutton.SetActive(false);
            transform.Find("mes").gameObject.SetActive(false);
            transform.Find("pic_button").gameObject.SetActive(true);
        }
        else
        {
            playbutton.SetActive(false);
            buybutton.transform.Find("text").GetComponent<Text>().text = Stats.CharacterPrice((int)character).ToString();
            buybutton.SetActive(true);
            confirmbutton.SetActive(true);
            transform.Find("mes").gameObject.SetActive(true);
            transform.Find("pic_button").gameObject.SetActive(false);
            this.FillMessage();
        }
    }

    /// <summary>
    /// Localized text 138 is a template in which {0} becomes the character's name and {1} becomes
    /// the boost or skill tied to that character, both wrapped in color tags from textColors.
    /// </summary>
    private void FillMessage()
    {
        transform.Find("mes/title").GetComponent<Text>().text = Localization.GetText(L.CHARACTER + (int)character);

        string s = Localization.GetText(138);

        Color color = textColors[(int)character];
        s = s.Replace("{0}", "<color=#" + RGBToHex(color) + ">" + Localization.GetText(L.CHARACTER + (int)character) + "</color>");

        int skill = -1;
        int boost = -1;
        // Scans the first four boosts and all skills for the one owned by this character; if
        // several match, the last index wins, and a boost match takes precedence over a skill.
        for (int i = 0; i < 4; i++)
        {
            if (BoostsStats.GetCharacter((BoostsStats.Boost)i) == (int)character)
            {
                boost = i;
            }
        }
        for (int i = 0; i < Skills.skillNum; i++)
        {
            if (Skills.SkillCharacter((Skills.Skill)i) == (int)character)
            {
                skill = i;
            }
        }

        if (boost != -1)
        {
            s = s.Replace("{1}", "<color=#" + RGBToHex(color) + ">" + BoostsStats.GetName((BoostsStats.Boost)boost) + "</color>");
        }
        else
        {
            s = s.Replace("{1}", "<color=#" + RGBToHex(color) + ">" + Skills.GetInfo((Skills.Skill)skill).title + "</color>");
        }

        transform.Find("mes/text").GetComponent<Text>().text = s;
    }

    /// <summary>
    /// Spends nothing; when souls cover the price it only hides the buy button, and Confirm makes
    /// the purchase.
    /// </summary>
    public void Buy()
    {
        Audio.instance.Play(Audio.Clips.Button);
        if (Stats.souls >= Stats.CharacterPrice((int)character))
        {
            buybutton.SetActive(false);
        }
    }
    public void Confirm()
    {
        if (Stats.souls >= Stats.CharacterPrice((int)character))
        {
            // SkillList and PowerupList restart only when BuyCharacter reports success; Refresh
            // runs either way so the buttons match the unlock state.
            if (Stats.BuyCharacter((int)character))
            {
                Audio.instance.Play(Audio.Clips.ButtonBuy);
                realcharacter = character;
                Stats.CharacterSelected();
                if (SkillList.instance)
                {
                    SkillList.instance.Restart();
                }
                if (PowerupList.instance)
                {
                    PowerupList.instance.Restart();
                }
            }
            this.Refresh();
        }

    }
    /// <summary>
    /// Cycles PetStats.pet through the available pets and then -1. With {2, 5} available, 2 becomes
    /// 5, 5 becomes -1, and -1 (not found, so index 0 after the increment) becomes 2. With none
    /// available, the pet is cleared and the nopet popup is shown.
    /// </summary>
    public void PetSelector()
    {
        this.Refresh();

        int[] av = PetStats.GetAvailablePets();

        if (av.Length > 0)
        {
            int index = -1;
            for (int i = 0; i < av.Length; i++)
            {
                if (av[i] == PetStats.pet)
                {
                    index = i;
                }
            }
            index++;
            if (index == av.Length)
            {
                index = -1;
            }

            if (index >= 0)
            {
                PetStats.pet = av[index];
            }
            else
            {
                PetStats.pet = -1;
            }
        }
        else
        {
            PetStats.pet = -1;
            StoreGeneral.instance.nopet.Show();
        }

        this.RefreshPetButton();

        Audio.instance.Play(Audio.Clips.Button);
    }
    public void Pic()
    {
        Audio.instance.Play(Audio.Clips.Button);
        // Snaps the wheel exactly onto the pose, skipping the eased approach, before HomePic runs.
        wheel.rotation = Quaternion.Euler(80f, 0, poses[(int)character]);

        SocialSins.instance.HomePic();
    }

    public void SetInterfaceVisible(bool _visible)
    {
        StoreGeneral.instance.transform.Find("logo").gameObject.SetActive(!_visible);
        this.gameObject.SetActive(_visible);
        StoreGeneral.instance.general.gameObject.SetActive(_visible);
    }

    private void RefreshPetButton()
    {
        wheel.parent.Find("pet").GetComponent<SpriteRenderer>().sprite = PetStats.pet != -1 ? petObject.GetComponent<Pet>().possiblePets[PetStats.pet] : null;
    }

    /// <summary>
    /// Projects the pointer along the camera ray onto the z = 0 plane and returns its x and y
    /// relative to the wheel's position.
    /// </summary>
    private Vector2 GetMouse()
    {
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.forward, Vector3.zero);
        float distance = 0;
        plane.Raycast(ray, out distance);
        Vector3 e = ray.GetPoint(distance) - wheel.position;
        return new Vector2(e.x, e.y);
    }
    /// <summary>
    /// Gives the angle between two points at heights _a and _b, each seen from horizontal distance
    /// -wheel.position.z. Vector2.Angle is unsigned, so a positive cross z maps the angle to 360
    /// minus it, giving a result from 0 to 360.
    /// </summary>
    private float Ang(float _a, float _b)
    {
        Vector2 actual = new Vector2(-1f * wheel.position.z, _a);
        Vector2 v = new Vector2(-1f * wheel.position.z, _b);
        float angle = Vector2.Angle(actual, v);
        Vector3 cross = Vector3.Cross(actual, v);
        if (cross.z > 0) angle = 360 - angle;
        return angle;
    }

    private string GetHex(int _decimal)
    {
        string text = "0123456789ABCDEF";
        return string.Empty + text[_decimal];
    }

    /// <summary>
    /// Accepts uppercase digits only; any other character gives 0.
    /// </summary>
    private int HexToInt(char hexChar)
    {
        string c = string.Empty + hexChar;
        switch (c)
        {
            case "0": return 0;
            case "1": return 1;
            case "2": return 2;
            case "3": return 3;
            case "4": return 4;
            case "5": return 5;
            case "6": return 6;
            case "7": return 7;
            case "8": return 8;
            case "9": return 9;
            case "A": return 10;
            case "B": return 11;
            case "C": return 12;
            case "D": return 13;
            case "E": return 14;
            case "F": return 15;
        }
        return 0;
    }

    /// <summary>
    /// Builds six-digit uppercase hex for rich-text color tags, ignoring alpha: (1, 0.25, 0) rounds
    /// to 255, 64, 0 and becomes FF4000.
    /// </summary>
    private string RGBToHex(Color color)
    {
        int r = Mathf.RoundToInt(color.r * 255);
        int g = Mathf.RoundToInt(color.g * 255);
        int b = Mathf.RoundToInt(color.b * 255);
        string R1 = GetHex(Mathf.FloorToInt(r / 16));
        string R2 = GetHex(Mathf.RoundToInt(r % 16));
        string G1 = GetHex(Mathf.FloorToInt(g / 16));
        string G2 = GetHex(Mathf.RoundToInt(g % 16));
        string B1 = GetHex(Mathf.FloorToInt(b / 16));
        string B2 = GetHex(Mathf.RoundToInt(b % 16));
        return R1 + R2 + G1 + G2 + B1 + B2;
    }
}
