/*
 * Runs a piñata minigame. Feathers buy stored piñatas, Open sets up a new one, seven taps break
 * it, and the soul and feather pickups it drops are then gathered by dragging or paid out by
 * Collect. Progress is kept in SPlayerPrefs-backed properties, so Start can rebuild an unfinished
 * piñata and its loose pickups. Set fixes a random star and rune budget. Hit and FinalHit spend it
 * through ChooseItems and register spawned pickups in the static PinataItem.items list, which
 * Pick, Collect and CleanItems drain. Update also drifts decorative sprites across the background
 * between two marker transforms.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


//Controla o piñata
public class Pinata : MonoBehaviour
{
    /// <summary>
    /// Cost in feathers, checked both when Buy shows the confirmation and again in Confirm before
    /// deducting.
    /// </summary>
    public const int price = 5;
 
    public Camera cam;

    public GameObject[] items;
    public GameObject feather;
    public GameObject[] eggs;

    public GameObject cursor;

    public Sprite[] faces;

    public GameObject fx;
    public GameObject fx2;

    /// <summary>
    /// Starting value of facetime for the hit face, and also the multiplier on background sprite
    /// speed in Update.
    /// </summary>
    const float min = 0.25f;
    const float max = 1f;

    const int minFeathers = 1;
    const int maxFeathers = 3;

    public GameObject ifc; //Referência ao listener de interface

    // Valores usados no jogo
    private Vector3 initialPos;

    /// <summary>
    /// Taps left on the current piñata, persisted. The default -1 means no piñata was ever opened,
    /// so Start skips restoring; 0 means the piñata is broken.
    /// </summary>
    private int hits {
        get { return SPlayerPrefs.GetInt("p_hits", -1); }
        set { SPlayerPrefs.SetInt("p_hits", value); }
    }

    private GameObject buyPinataButton;
    private GameObject openPinataButton;
    private GameObject backButton;

    private GameObject pinataVeil;

    /// <summary>
    /// Set to 0.5 s on each tap and counted down in LateUpdate; Pick is blocked until it reaches
    /// zero, so the tap that breaks the piñata does not also grab pickups.
    /// </summary>
    private float cdHit = 0;

    /// <summary>
    /// World positions of the seven fleco objects captured in Start, so GraphicSet can put them
    /// back after physics moved them.
    /// </summary>
    private Vector3[] posFlecos;

    /// <summary>
    /// True while an opened piñata still has taps left; picking and both collect paths only run
    /// when it is false.
    /// </summary>
    bool currentPinata = false;

    /// <summary>
    /// Throttles the pickup sound to at most one play per 0.1 s while many items are swept up.
    /// </summary>
    private float picksoundCD = 0;

    public static Pinata instance;

    private void Start()
    {
        // Identificar posição dos flecos
        posFlecos = new Vector3[7];
        for (int i = 0; i < 7; i++)
        {
            // Needs siblings named fleco0 to fleco6 under the same parent; a missing one makes
            // Find return null and this line throws.
            posFlecos[i] = transform.parent.Find("fleco" + i).position;
        }

        instance = this;
        initialPos = transform.position;

        // Pegar referencias
        buyPinataButton = ifc.transform.Find("buy_button").gameObject;
        backButton = ifc.transform.Find("back_button").gameObject;
        openPinataButton = ifc.transform.Find("open_button").gameObject;

        // Esconder todos
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<PolygonCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        GetComponent<LineRenderer>().enabled = false;

        SetGraphic();

        if (hits != -1)
        {
            GraphicSet();
            // Only a piñata with taps left counts as current; a broken one restores straight into
            // the picking phase.
            currentPinata = hits == 0 ? false : true;
            // Spawned pickups are not persisted, so they are rebuilt from the stored uncollected
            // totals.
            InstantiatePendingItems();

            // Anything still on screen or a pending egg means rewards are owed, which enables the
            // collect button.
            collected = PinataItem.items.Count == 0 && !gotEgg;
        }
    }

    private void InstantiatePendingItems()
    {
        // Uses ChooseItemsSafe so restoring does not draw from the star and rune budget or add to
        // the totals a second time.
        GameObject[] _items = ChooseItemsSafe(realTotalSouls, realTotalFeathers);

        Vector3 center = transform.position;
        // Instanciar os itens
        for (int i = 0; i < _items.Length; i++)
        {
            GameObject g = PoolMaster.SpawnReference("Entities", _items[i].name, center + (Vector3)Random.insideUnitCircle * 3, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            g.transform.parent = transform.parent;
            // The Contains check keeps a pooled object that is already listed from being added
            // twice.
            if (!PinataItem.items.Contains(g.GetComponent<PinataItem>()))
            {
                PinataItem.items.Add(g.GetComponent<PinataItem>());
            }
        }

        if (gotEgg)
        {
            GameObject g = Instantiate(eggs[egg], transform.position, Quaternion.identity) as GameObject;
            g.transform.parent = transform.parent;
            PinataItem.items.Add(g.GetComponent<PinataItem>());
        }
    }

    private void SetGraphic()
    {
        // Every piece of the piñata's visuals is tied to hits > 0, so it is hidden before the
        // first opening and after the final tap.
        GetComponent<SpriteRenderer>().enabled = hits > 0;

        GetComponent<LineRenderer>().enabled = hits > 0;

        transform.Find("face").GetComponent<SpriteRenderer>().enabled = hits > 0;

        for (int i = 0; i < 7; i++)
        {
            transform.parent.Find("fleco" + i).GetComponent<SpriteRenderer>().enabled = hits > 0;
        }
    }

    void OnMouseDown()
    {
        // Taps are ignored when there is no piñata or it is already broken.
        if (hits <= 0) return;

        hits--;

        Audio.instance.Play(Audio.Clips.PinataHit, 1, 0);

        // Mostrar fleco se ainda tiver acertos
        SetGraphic();

        // Bater
        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        // The tap ray is intersected with the z = 0 plane to get the world point that was hit.
        Plane plane = new Plane(Vector3.forward, Vector3.zero);
        float distance = 0;
        plane.Raycast(ray, out distance);

        GetComponent<CircleCollider2D>().enabled = hits > 0;

        // Pushes the piñata away from the tap point with force 1000, or 5000 on the final tap so
        // the break looks stronger.
        GetComponent<Rigidbody2D>().AddForceAtPosition((transform.position - ray.GetPoint(distance)).normalized * (hits <= 0 ? 5000 : 1000), ray.GetPoint(distance));

        // Fx
        PoolMaster.Spawn("Entities", fx.name, ray.GetPoint(distance), Quaternion.identity);

        cdHit = 0.5f;

        if (hits <= 0)
        {
            FinalHit();
        }
        else
        {
            Hit(ray.GetPoint(distance));
        }


        // Marks rewards as pending so the collect button becomes available once the piñata breaks.
        collected = false;
    }

    /// <summary>
    /// Only reveals the confirmation button; feathers are taken in Confirm. Too few feathers opens
    /// the rune purchase panel instead.
    /// </summary>
    public void Buy()
    {
        if (Stats.feathers >= price)
        {
            StoreGeneral.instance.pinata.transform.Find("confirm_button").gameObject.SetActive(true);
        }
        else
        {
            StoreGeneral.instance.buyRunes.Show();
        }
    }

    public void Confirm()
    {
        // Rechecks the balance here instead of relying on the earlier check in Buy.
        if (Stats.feathers >= price)
        {
            Audio.instance.Play(Audio.Clips.ButtonBuy, 1, 0);
            Stats.AddFeathers(-price);
            Stats.AddPinata(1);

            MissionManagement.extraPinatas++;
        }
        else
        {
            StoreGeneral.instance.buyRunes.Show();
        }

        StoreGeneral.instance.pinata.transform.Find("confirm_button").gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses up one stored piñata and starts it through Set; does nothing when none are stored.
    /// </summary>
    public void Open()
    {
        if (Stats.pinatas > 0)
        {
            Audio.instance.Play(Audio.Clips.Button, 1, 0);
            Stats.AddPinata(-1);
            Set();
        }
    }

    private void CleanItems()
    {
        // Despawnar itens restantes
        if (PinataItem.items != null)
        {
            // Iterates backward so removing entries does not shift the indexes still to visit.
            for (int i = PinataItem.items.Count - 1; i >= 0; i--)
            {
                // A destroyed Unity object compares as false, so dead entries are just dropped
                // from the list.
                if (PinataItem.items[i])
                {
                    // Eggs are created with Instantiate and destroyed; other pickups came from the
                    // pool and go back to it.
                    if (PinataItem.items[i].GetComponent<PinataItem>().egg)
                    {
                        Destroy(PinataItem.items[i].gameObject);
                    }
                    else
                    {
                        PoolMaster.Despawn(PinataItem.items[i].gameObject);
                    }

                    PinataItem.items.Remove(PinataItem.items[i]);
                }
                else
                {
                    PinataItem.items.Remove(PinataItem.items[i]);
                }
            }
        }
    }

    private void GraphicSet()
    {
        GetComponent<SpriteRenderer>().enabled = true;
        // Turns physics back on and zeroes motion before moving the piñata, so leftover velocity
        // from the last round does not carry over.
        GetComponent<Rigidbody2D>().isKinematic = false;
        GetComponent<PolygonCollider2D>().enabled = true;
        GetComponent<CircleCollider2D>().enabled = true;

        GetComponent<LineRenderer>().enabled = true;

        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0;

        transform.position = initialPos;
        transform.rotation = Quaternion.identity;

        for (int i = 0; i < 7; i++)
        {
            GameObject fleco = transform.parent.Find("fleco" + i).gameObject;
            fleco.transform.position = posFlecos[i];
            fleco.transform.rotation = Quaternion.identity;
            fleco.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        // Visibility still follows hits, so calling this while hits is 0 leaves the piñata hidden.
        SetGraphic();
    }

    public void Set()
    {
        // Valores do piñata aberto
        hits = 7;

        GraphicSet();

        CleanItems();

        runesLeft = GetRandomRunes();
        starsLeft = GetRandomStars();
        // Fixed snapshot of the starting star budget; Hit sizes every tap's drop from it while
        // starsLeft shrinks.
        selStars = starsLeft;

        // Definir ovo
        gotEgg = false;
        // -1 marks no egg chosen.
        egg = -1;

        totalSouls = 0;
        totalFeathers = 0;

        realTotalSouls = 0;
        realTotalFeathers = 0;

        currentPinata = true;

        SetInterface();
    }

    /// <summary>
    /// Rune odds: 5% give 5, 10% give 3, 15% give 2, 20% give 1, and 50% give none. For example, r
    /// = 0.12 fails the first test and passes the second, giving 3.
    /// </summary>
    private int GetRandomRunes()
    {
        // Decidir runas
        float r = Random.value;
        int runes = 0;
        if (r < 0.05f) { runes = 5; }
        else if (r < 0.15f) { runes = 3; }
        else if (r < 0.3f) { runes = 2; }
        else if (r < 0.5f) { runes = 1; }
        return runes;
    }

    /// <summary>
    /// Star odds: 5% give 2500, 10% give 1500, 15% give 1000, 20% give 500, and otherwise 250.
    /// </summary>
    private int GetRandomStars()
    {
        // Decidir estreias
        float r = Random.value;
        int stars = 250;
        if (r < 0.05f) { stars = 2500; }
        else if (r < 0.15f) { stars = 1500; }
        else if (r < 0.3f) { stars = 1000; }
        else if (r < 0.5f) { stars = 500;}

        return stars;
    }

    /// <summary>
    /// Called every LateUpdate. Collect is enabled only after the piñata breaks while rewards are
    /// pending; Open only when nothing is pending and a piñata is stored.
    /// </summary>
    private void SetInterface()
    {
        openPinataButton.transform.Find("notification/text").GetComponent<Text>().text = Stats.pinatas.ToString();

        ifc.transform.Find("total_soul/text").GetComponent<Text>().text = realTotalSouls.ToString();
        ifc.transform.Find("total_feather/text").GetComponent<Text>().text = realTotalFeathers.ToString();

        ifc.transform.Find("collect_button").GetComponent<Button>().interactable = !currentPinata && !collected;
        openPinataButton.GetComponent<Button>().interactable = !currentPinata && Stats.pinatas > 0 && collected;
    }

    private bool gotEgg
    {
        get { return SPlayerPrefs.GetInt("p_gotEgg", 0) > 0 ; }
        set { SPlayerPrefs.SetInt("p_gotEgg", value ? 1 : 0); }
    }

    /// <summary>
    /// Star budget not yet dropped; ChooseItems subtracts from it and FinalHit requests all of it.
    /// </summary>
    private int starsLeft
    {
        get { return SPlayerPrefs.GetInt("p_starsLeft", 0); }
        set { SPlayerPrefs.SetInt("p_starsLeft", value); }
    }

    private int selStars
    {
        get { return SPlayerPrefs.GetInt("p_selStars", 0); }
        set { SPlayerPrefs.SetInt("p_selStars", value); }
    }

    private int runesLeft
    {
        get { return SPlayerPrefs.GetInt("p_runesLeft", 0); }
        set { SPlayerPrefs.SetInt("p_runesLeft", value); }
    }

    private int totalSouls
    {
        get { return SPlayerPrefs.GetInt("p_totalSouls", 0); }
        set { SPlayerPrefs.SetInt("p_totalSouls", value); }
    }

    private int totalFeathers
    {
        get { return SPlayerPrefs.GetInt("p_totalFeathers", 0); }
        set { SPlayerPrefs.SetInt("p_totalFeathers", value); }
    }

    /// <summary>
    /// Souls dropped but not yet banked. Pick subtracts what it gathers, so Collect pays only what
    /// is left.
    /// </summary>
    private int realTotalSouls
    {
        get { return SPlayerPrefs.GetInt("p_realTotalSouls", 0); }
        set { SPlayerPrefs.SetInt("p_realTotalSouls", value); }
    }

    private int realTotalFeathers
    {
        get { return SPlayerPrefs.GetInt("p_realTotalFeathers", 0); }
        set { SPlayerPrefs.SetInt("p_realTotalFeathers", value); }
    }

    private int egg
    {
        get { return SPlayerPrefs.GetInt("p_egg", 0); }
        set { SPlayerPrefs.SetInt("p_egg", value); }
    }

    private void LateUpdate()
    {
        // Gravity follows device tilt at 9.8 units/s². With zero acceleration input the normalized
        // vector is zero, so gravity becomes zero.
        Physics2D.gravity = Input.acceleration.normalized * 9.8f;

        // Point 1 of the line renderer follows one unit along the piñata's up axis.
        GetComponent<LineRenderer>().SetPosition(1, transform.position + transform.up);
        
        // Update
        cdHit -= Time.deltaTime;

        Ray ray = cam.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.forward, Vector3.zero);
        float distance = 0;
        plane.Raycast(ray, out distance);
        Vector3 point = ray.GetPoint(distance);

        if (Input.GetMouseButtonDown(0))
        {
            PoolMaster.Spawn("Entities", fx2.name, point, Quaternion.identity);
        }

        // Holding the button sweeps up pickups continuously once the piñata is broken and the tap
        // cooldown has run out.
        if (Input.GetMouseButton(0) && !currentPinata && cdHit <= 0)
        {
            Pick(point);
        }

        SetInterface();

        if(picksoundCD >= 0)
        {
            picksoundCD -= Time.deltaTime;
        }
    }

    /// <summary>
    /// True when nothing is owed; starts true so a fresh scene shows nothing to collect.
    /// </summary>
    private bool collected = true;


    private void Pick(Vector3 _position)
    {

        bool pickedEgg = false;
        int beforeItems = PinataItem.items.Count;

        // Pegar itens que estão perto
        for (int i = PinataItem.items.Count - 1; i >= 0; i--)
        {
            // Gathers every pickup within one world unit of the pointer.
            if (Vector3.Distance(PinataItem.items[i].transform.position, _position) < 1)
            {
                if (PinataItem.items[i].egg)
                {
                    Destroy(PinataItem.items[i].gameObject);
                    pickedEgg = true;
                }
                else
                {
                    if (picksoundCD <= 0)
                    {
                        picksoundCD = 0.1f;
                        Audio.instance.Play(Audio.Clips.Soul2, 1, 0);
                    }

                    PinataItem item = PinataItem.items[i];
                    if (item.feather)
                    {
                        Stats.AddFeathers(item.value);
                        MissionManagement.extraRunes += item.value;
                        // Reduces the owed total so Collect does not pay this item a second time.
                        realTotalFeathers -= item.value;
                    }
                    else
                    {
                        Stats.AddSouls(item.value);
                        realTotalSouls -= item.value;
                    }
                    PoolMaster.Despawn(PinataItem.items[i].gameObject);
                }
                PinataItem.items.Remove(PinataItem.items[i]);
            }
        }

        // Calls Collect only when this pick took the last item, which pays out what remains and
        // resets the totals.
        if (PinataItem.items.Count != beforeItems)
        {
            if(PinataItem.items.Count == 0)
            {
                Collect();
            }
        }

        if (pickedEgg && gotEgg)
        {
            CollectEgg();
        }
    }

    // Flecos e face variables
    float facetime;

    private void Hit(Vector3 _position)
    {
        // Shows the hit face for min seconds; Update swaps it back afterwards.
        facetime = min;

        // Direction from the piñata toward the tap point, used to throw the pickups out on that
        // side.
        Vector2 vel = (transform.position - _position).normalized * -1;
        // Each tap drops roughly a tenth of the starting stars. For example, selStars 1000 divided
        // by 10 gives 100, clamped later by starsLeft.
        int totalOri = Mathf.FloorToInt(selStars / Random.Range(8f, 15f));
        // A 5% chance to ask for one feather, which ChooseItems grants only while runes remain.
        int feathers = Random.Range(0f, 1f) < 0.05f ? 1 : 0;

        GameObject[] _items = ChooseItems(totalOri, feathers);

        // Instanciar os itens
        for (int i = 0; i < _items.Length; i++)
        {
            GameObject g = PoolMaster.SpawnReference("Entities", _items[i].name, _position + (Vector3)Random.insideUnitCircle * 2, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            g.GetComponent<Rigidbody2D>().AddForce(vel.Rotate(Random.Range(-60f,60f)) * Random.Range(200f, 400f));
            g.transform.parent = transform.parent;
            if (!PinataItem.items.Contains(g.GetComponent<PinataItem>()))
            {
                PinataItem.items.Add(g.GetComponent<PinataItem>());
            }
        }
    }

    // Equipments
    private GameObject[] ChooseItemsSafe(int _value, int _feathers)
    {
        // Builds a pickup list for a given value and feather count without touching the persisted
        // budget or totals.
        List<GameObject> list = new List<GameObject>();

        int value = _value;

        while (_feathers > 0)
        {
            _feathers--;
            list.Add(feather);
        }

        while (value > 0)
        {
            // Draws prefabs at random and keeps only those whose value still fits, so the kept
            // values add up to the requested amount.
            int r = Random.Range(0, items.Length);
            if (items[r].GetComponent<PinataItem>().value <= value)
            {
                list.Add(items[r]);
                value -= items[r].GetComponent<PinataItem>().value;
            }
        }

        return list.ToArray();

    }


    /// <summary>
    /// Selecionar itens e remover o que for decidido do stock
    /// </summary>
    private GameObject[] ChooseItems(int _value, int _feathers)
    {
        // Caps the request at the remaining star budget. For example, a request of 100 with
        // starsLeft 40 drops 40 and leaves 0.
        List<GameObject> list = new List<GameObject>();

        int value = _value;

        // verificar se tem suficiente nas variaveis do valor total do piñata
        if(value > starsLeft)
        {
            value = starsLeft;
        }

        // remover stock das variaveis do piñata
        starsLeft -= value;

        // Hit ratio
        int featherCount = 0;

        // colocar runas se tiver
        while (runesLeft > 0 && _feathers > 0)
        {
            // Each feather costs one rune; this stops when either the runes or the requested
            // feathers run out.
            featherCount++;
            runesLeft--;
            _feathers--;
            list.Add(feather);
        }

        // colocar a quantidade empatada nos itens para intanciar depois
        totalSouls += value;
        // The totals grow by what is dropped; the real totals are later reduced as items are
        // picked.
        realTotalSouls += value;

        totalFeathers += featherCount;
        realTotalFeathers += featherCount;




        while (value > 0)
        {
            int r = Random.Range(0, items.Length);
            if (items[r].GetComponent<PinataItem>().value <= value)
            {
                list.Add(items[r]);
                value -= items[r].GetComponent<PinataItem>().value;
            }
        }

        return list.ToArray();

    }

    /// <summary>
    /// The gotEgg check and the reset to -1 make a second call do nothing.
    /// </summary>
    private void CollectEgg()
    {
        if (gotEgg)
        {
            gotEgg = false;

            StoreGeneral.instance.getpet.Show(egg);

            PetStats.OpenEgg(egg);

            egg = -1;
        }
    }

    public void CollectButton()
    {
        if (!currentPinata)
        {
            Audio.instance.Play(Audio.Clips.Button, 1, 0);
            Audio.instance.Play(Audio.Clips.Prize, 1, 0);
            Collect();
        }
    }

    /// <summary>
    /// Pays out whatever was dropped but not picked, then clears the pending totals and removes all
    /// leftover pickups.
    /// </summary>
    public void Collect()
    {
        if (!currentPinata)
        {
            // Terminar de coletar items e pontos
            Stats.AddSouls(realTotalSouls);
            Stats.AddFeathers(realTotalFeathers);

            MissionManagement.extraRunes += realTotalFeathers;

            collected = true;

            // Reset a variavel
            totalSouls = 0;
            realTotalSouls = 0;
            totalFeathers = 0;

            realTotalFeathers = 0;

            if (gotEgg)
            {
                CollectEgg();
            }

            CleanItems();

            // Hides the broken piñata once its rewards are collected.
            if(hits <= 0)
            {
                GetComponent<LineRenderer>().enabled = false;
                GetComponent<SpriteRenderer>().enabled = false;
            }
        }
    }

    private void FinalHit()
    {
        // Adicionar os items restantes às variaveis
        int totalOri = starsLeft;

        GameObject[] _items = ChooseItems(totalOri, runesLeft);

        // Instanciar os itens
        for (int i = 0; i < _items.Length; i++)
        {
            GameObject g = PoolMaster.SpawnReference("Entities", _items[i].name, transform.position + (Vector3)Random.insideUnitCircle * 2, Quaternion.Euler(0, 0, Random.Range(0f, 360f)));
            // Scatters the final pickups in every direction with force 500 to 1000.
            g.GetComponent<Rigidbody2D>().AddForce(Vector2.up.Rotate(Random.Range(0f, 360f)) * Random.Range(500f, 1000f));
            g.transform.parent = transform.parent;
            if (!PinataItem.items.Contains(g.GetComponent<PinataItem>()))
            {
                PinataItem.items.Add(g.GetComponent<PinataItem>());
            }
        }

        // Definir se vai ter ovo
        if (Random.Range(0f, 1f) < 0.2f)
        {
            // 20% chance of an egg. PetStats.GetPinataPets supplies the ids, which are also used
            // as indexes into eggs.
            gotEgg = true;

            int[] pinataEggs = PetStats.GetPinataPets();

            egg = pinataEggs[Random.Range(0, pinataEggs.Length)];

            GameObject g = Instantiate(eggs[egg], transform.position, Quaternion.identity) as GameObject;
            g.transform.parent = transform.parent;

            PinataItem.items.Add(g.GetComponent<PinataItem>());
        }

        // Ends the tapping phase, which enables picking and the collect button.
        currentPinata = false;

        SetInterface();
    }

    // Meemos no fundo
    public Sprite[] meemoProps;

    /// <summary>
    /// Parallel lists: speeds[i] belongs to meemoInstances[i], so both are removed together.
    /// </summary>
    List<GameObject> meemoInstances;
    List<float> speeds;

    /// <summary>
    /// Corners of the background area where sprites spawn and beyond which they are removed.
    /// </summary>
    Transform bc1;
    Transform bc2;


    private void Update()
    {
        // A timer of -1 marks the first frame, which scatters a few sprites across the whole area.
        if (tim == -1)
        {
            for (int i = 0; i < Random.Range(2, 6); i++)
            {
                MakeInstance(true);
            }
        }

        tim -= Time.deltaTime;
        if(tim <= 0)
        {
            MakeInstance();
            tim = Random.Range(2f, 20f);
        }

        if (meemoInstances.Count > 0)
        {
            for (int i = meemoInstances.Count - 1; i >= 0; i--)
            {
                GameObject g = meemoInstances[i];

                float speed = speeds[i];

                // Speed is scaled by min (0.25) so the background drifts slowly.
                g.transform.position += Vector3.right * Time.deltaTime * speed * min;
                if (g.transform.position.x < bc1.position.x || g.transform.position.x > bc2.position.x)
                {
                    meemoInstances.RemoveAt(i);
                    speeds.RemoveAt(i);
                    Destroy(g);
                }
            }
        }

        if(!currentPinata && !collected)
        {
            // While rewards wait, the collect button pulses between scale 0.9 and 1.1.
            ifc.transform.Find("collect_button").transform.localScale = Vector3.one * Mathf.Lerp(0.9f, 1.1f, Mathf.PingPong(Time.timeSinceLevelLoad * 1.5f, 1.0f));
        }
        else if (ifc.transform.Find("collect_button").transform.localScale != Vector3.one)
        {
            ifc.transform.Find("collect_button").transform.localScale = Vector3.one;
        }

        if(facetime > 0)
        {
            facetime -= Time.deltaTime;

            // Shows face 1 while the timer runs and face 0 on the frame it expires.
            transform.Find("face").GetComponent<SpriteRenderer>().sprite = faces[facetime > 0 ? 1 : 0];
        }
    }
    float tim = -1;

    void MakeInstance(bool rand = false)
    {
        // Always true, so sprites start at bc1's x and move right.
        bool dir = true;

        GameObject g = new GameObject();
        float r = Random.value;
        float x = dir ? bc1.position.x : bc2.position.x;
        if (rand)
        {
            x = Random.Range(bc1.transform.position.x, bc2.transform.position.x);
        }
        g.transform.position = new Vector3(x, Random.Range(bc1.position.y, bc2.position.y), bc1.position.z);
        g.AddComponent<SpriteRenderer>().sprite = meemoProps[Random.Range(0, meemoProps.Length)];

        g.GetComponent<SpriteRenderer>().sortingLayerName = "Background";
        // One random r sets depth. Larger r means a lower sorting order, a smaller scale and a
        // slower speed. For example, r = 0.5 gives order 50, scale 1.0 and speed 1.0 × 0.25 = 0.25
        // units/s.
        g.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt((1 - r) * 100);

        float s = Mathf.Lerp(1.5f, 0.5f, r);
        g.transform.localScale = new Vector3(s, s, s);

        g.transform.parent = transform.parent;

        meemoInstances.Add(g);

        speeds.Add(s * (dir ? 1 : -1));
    }

    /// <summary>
    /// The lists are created in Awake so they exist before Start and Update use them. The static
    /// PinataItem.items list is only created if no earlier instance made it.
    /// </summary>
    void Awake()
    {
        bc1 = transform.parent.Find("bc1");
        bc2 = transform.parent.Find("bc2");

        meemoInstances = new List<GameObject>();
        speeds = new List<float>();

        if (PinataItem.items == null)
        {
            PinataItem.items = new List<PinataItem>();
        }
    }
}

public static class Vector2Extension
{
    /// <summary>
    /// Rotates counterclockwise by the given degrees. For example, (1, 0) rotated by 90 gives (0,
    /// 1).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }
}
