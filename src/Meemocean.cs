/*
 * Animates the pet aquarium. MeemoSwim drives one pet sprite that bobs, drifts toward its beacon
 * and reacts to taps and strokes. Meemocean spawns and scrolls background props and places each
 * available pet on a random beacon. Initialize builds the beacons once from children named 0, 1, 2
 * and so on, and fills meemos in pet-index order before Show runs. GetPosition records which pet
 * holds which beacon and sets that pet's node.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MeemoSwim : MonoBehaviour
{
    public PetStats.PetEnum id = PetStats.PetEnum.None;

    public Sprite[] sprites;

    private float minRatio = 0.2f;

    private float ratio = 0.2f;

    private Vector3 lastPos = Vector3.zero;
    public float yOffset;

    public ParticleSystem bubbles;

    public Transform node;

    private float rHoriz;

    private Transform graph;

    public bool dir;

    private float timeHoriz;

    /// <summary>
    /// Counts seconds of pointer movement while stroking; each full second emits one love particle.
    /// </summary>
    private float love;

    public void Start()
    {
        this.GetComponent<SpriteRenderer>().sprite = sprites[(int)id];

        minRatio += UnityEngine.Random.Range(-0.1f, 0.1f);

        yOffset = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
    }

    private void OnMouseDown()
    {
        // A tap bursts 3 or 4 bubbles (the integer Range excludes its max), raises the rate to 5
        // and selects this pet on the meemos screen.
        bubbles.Emit(UnityEngine.Random.Range(3, 5));
        ratio = 5;

        StoreGeneral.instance.meemos.SetPet(id);
    }

    private void OnMouseDrag()
    {
        // Strokes count only while the pointer is within 2, as measured by Control.GetCm, of the
        // pet's screen position.
        if (Control.GetCm(Vector3.Distance(Meemocean.instance.GetComponent<Camera>().WorldToScreenPoint(transform.position), Input.mousePosition)) > 2f)
        {
            return;
        }
        if (lastPos != Input.mousePosition)
        {
            love += Time.deltaTime;
            ratio = Mathf.Max(ratio, 1.5f);
        }
        lastPos = Input.mousePosition;

        if (love > 1f)
        {
            transform.Find("love").GetComponent<ParticleSystem>().Emit(1);
            love = 0;
        }
    }

    private void Update()
    {
        // Every 2 to 7 seconds, picks a new horizontal offset of up to 0.1 around the beacon.
        timeHoriz -= Time.deltaTime;
        if (timeHoriz <= 0)
        {
            rHoriz = UnityEngine.Random.Range(-0.1f, 0.1f);
            timeHoriz = UnityEngine.Random.Range(2f, 7f);
        }

        transform.Find("mark").gameObject.SetActive(PetStats.CollectAvailable((int)id));

        // Decays the rate by 3 per second but never below minRatio; from a tap's 5 it falls to
        // about 0.2 in about 1.6 seconds.
        ratio = Mathf.Clamp(ratio -= Time.deltaTime * 3.0f, minRatio, float.MaxValue);
        bubbles.emissionRate = ratio;
        bubbles.Play();

        yOffset += Time.deltaTime / 2.0f;
        transform.localPosition += new Vector3(0f, Mathf.Sin(yOffset), 0f) * 0.0035f * (transform.localScale.z / 5f);


        // Moves each frame by the x-gap times deltaTime, an eased approach that slows as the pet
        // nears node plus rHoriz.
        transform.localPosition += Vector3.right * Time.deltaTime * (node.position.x + rHoriz - transform.position.x);
    }
}
public class Meemocean : MonoBehaviour
{
    public static Meemocean instance;

    public List<MeemoSwim> meemos;

    private List<Transform> beacons;

    /// <summary>
    /// poses[slot] holds the pet index on that beacon, or -1 when the slot is free.
    /// </summary>
    private int[] poses;

    private bool initialized = false;

    public Sprite[] meemoProps;

    private List<GameObject> meemoInstances;

    /// <summary>
    /// bc1 and bc2 bound the prop area: spawn edges in x, range in y, and the z plane.
    /// </summary>
    private Transform bc1;
    private Transform bc2;

    public Color colorFront;
    public Color colorBack;

    private float tim = -1;

    private void Awake()
    {
        instance = this;
        bc1 = transform.Find("bc1");
        bc2 = transform.Find("bc2");
        meemoInstances = new List<GameObject>();
    }
    private void Update()
    {
        if (tim == -1)
        {
            // tim starts at -1 so the first frame scatters a batch across the area; the Range
            // bound is re-rolled at each loop test, so the batch size varies.
            for (int i = 0; i < UnityEngine.Random.Range(5, 10); i++)
            {
                this.MakeInstance(true);
            }
        }
        tim -= Time.deltaTime;
        if (tim <= 0)
        {
            this.MakeInstance();
            tim = UnityEngine.Random.Range(1f, 10f);
        }


        if (meemoInstances.Count > 0)
        {
            for (int i = meemoInstances.Count - 1; i >= 0; i--)
            {
                GameObject g = meemoInstances[i];
                // Props move at half their x scale per second: a positive scale goes right and is
                // removed past bc2, a negative one goes left and is removed past bc1. The backward
                // loop keeps removals from skipping entries.
                g.transform.position += Vector3.right * Time.deltaTime * g.transform.localScale.x * 0.5f;

                if (g.transform.localScale.x < 0f && g.transform.position.x < bc1.position.x)
                {
                    meemoInstances.Remove(g);
                    Destroy(g);
                }
                if (g.transform.localScale.x > 0f && g.transform.position.x > bc2.position.x)
                {
                    meemoInstances.Remove(g);
                    Destroy(g);
                }
            }
        }
    }

    private void MakeInstance(bool rand = false)
    {
        // When invert is true the prop starts at bc1 with a positive x scale, otherwise at bc2
        // with a negative one, so it crosses toward the other edge.
        bool invert = UnityEngine.Random.value < 0.5f;

        GameObject g = new GameObject();
        // depth 0 is nearest, with the front color, scale 2 and order 100. depth 0.5 gives scale
        // 1.25 and order 50. depth 1 gives the back color, scale 0.5 and order 0.
        float depth = UnityEngine.Random.value;
        float x = invert ? bc1.position.x : bc2.position.x;

        if (rand)
        {
            x = UnityEngine.Random.Range(bc1.transform.position.x, bc2.transform.position.x);
        }

        g.transform.position = new Vector3(x, UnityEngine.Random.Range(bc1.position.y, bc2.position.y), bc1.position.z);
        g.AddComponent<SpriteRenderer>().sprite = meemoProps[UnityEngine.Random.Range(0, meemoProps.Length)];
        g.GetComponent<SpriteRenderer>().color = Color.Lerp(colorFront, colorBack, depth);

        g.GetComponent<SpriteRenderer>().sortingLayerName = "Background";

        g.GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt((1f - depth) * 100f);
        float scale = Mathf.Lerp(2f, 0.5f, depth);
        g.transform.localScale = new Vector3(scale * (invert ? 1f : -1f), scale, scale);
        g.transform.parent = transform;
        meemoInstances.Add(g);
    }

    public void Initialize()
    {
        if (!initialized)
        {
            this.initialized = true;
            beacons = new List<Transform>();
            // Each indexed child becomes a fixed beacon copy; the first petNum children are kept
            // as pets and later ones are destroyed, but their beacons remain as extra spots.
            for (int i = 0; transform.Find(i.ToString()) != null; i++)
            {
                Transform t = transform.Find(i.ToString());

                GameObject newPosition = new GameObject(i.ToString());
                newPosition.transform.parent = transform;
                newPosition.transform.position = t.position;
                newPosition.transform.rotation = t.rotation;
                newPosition.transform.localScale = t.localScale;

                this.beacons.Add(newPosition.transform);

                if (meemos.Count < PetStats.petNum)
                {
                    meemos.Add(t.GetComponent<MeemoSwim>());
                }
                else
                {
                    Destroy(t.gameObject);
                }
            }
            this.poses = new int[beacons.Count];
            for (int i = 0; i < poses.Length; i++)
            {
                poses[i] = -1;
            }
        }
        this.Show();
    }

    public void Show()
    {
        for (int i = 0; i < poses.Length; i++)
        {
            this.poses[i] = -1;
        }
        for (int i = 0; i < PetStats.petNum; i++)
        {
            if (PetStats.PetAvailable(i))
            {
                this.meemos[i].gameObject.SetActive(true);
                Transform p = this.GetPosition(i);
                this.meemos[i].transform.position = p.position;
                this.meemos[i].transform.rotation = p.rotation;

                // Random size and facing; the sorting order floor(scale*100), from 385 to 500,
                // draws bigger pets in front.
                float scale = UnityEngine.Random.Range(3.85f, 5f);

                this.meemos[i].transform.localScale = new Vector3(UnityEngine.Random.value < 0.5f ? -1f : 1f, 1f, 1f) * scale;
                this.meemos[i].GetComponent<SpriteRenderer>().sortingOrder = Mathf.FloorToInt(scale * 100f);
            }
            else
            {
                this.meemos[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Frees the pet's previous beacon and moves the pet to a random beacon that was already free,
    /// so it never gets its old spot back; with no free beacon, indexing the empty list throws.
    /// </summary>
    public Transform GetPosition(int _pick)
    {
        int prevPos = -1;
        List<int> freeSlots = new List<int>();
        for (int i = 0; i < poses.Length; i++)
        {
            if (poses[i] == -1)
            {
                freeSlots.Add(i);
            }
            if (poses[i] == _pick)
            {
                prevPos = i;
            }
        }
        if (prevPos != -1)
        {
            poses[prevPos] = -1;
        }
        int picked = freeSlots[UnityEngine.Random.Range(0, freeSlots.Count)];
        poses[picked] = _pick;
        this.meemos[_pick].node = beacons[picked];

        return beacons[picked];
    }
}
