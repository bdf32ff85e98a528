using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable
/// <summary>
/// Drag-to-spin prize wheel: the release sets force, which decays until a prize from poses is
/// chosen and snapped to, and the jaws close over the wheel.
/// </summary>
public class Jackpot : MonoBehaviour
{
	#region Variables
	// Posiciones de las mandíbulas abiertas y cerradas
	private const float posOpenUp = 2.7f;
	private const float posOpenDown = -0.73f;
	private const float posClosedUp = 2.03f;
	private const float posClosedDown = 0.42f;

	// Valor mínimo de ángulo
	private const float minAngle = 30f;

	// Duración de la animación de las mandíbulas
	private const float animMax = 1.6f;

	// Ángulos de cada premio de la ruleta
	private readonly float[] poses = new float[]
	{
		236.72f,
		288.15f,
		339.58f,
		31f,
		82.43f,
		133.86f,
		185.29f
	};

	// Elemento estático de sí mismo
	public static Jackpot instance;

	// Referencias
	public Transform wheel;

	// Mandíbulas que cubren la ruleta
	public Transform jawsUp;

	public Transform jawsDown;

	private Camera cam;

	private bool dragging;

	private float offset;

	private float originalPos;

	private float prevPos;

	public float force;

	private bool dir;

	private List<float> stacked;

	private float firstDis;

	private bool spinning;

	public bool blocked;

	public WheelMenu menu;

	/// <summary>
	/// Number of latest same-direction drag steps summed into the release force.
	/// </summary>
	private int max = 3;

	/// <summary>
	/// -1 means no prize chosen yet; the jaws stay open while it is -1.
	/// </summary>
	private int target = -1;

	private float lastPos;

	private float soundCD;

	private bool close = true;

	private float anim;
	#endregion

    #region Initialization / Deinitialization
    private void Start()
	{
		Jackpot.instance = this;
		this.cam = Camera.main;
		this.lastPos = this.wheel.rotation.eulerAngles.z;
	}

	/// <summary>
	/// Resets for a new spin at a random angle and accepts input again.
	/// </summary>
	public void Prepare(int _prem)
	{
		float value = UnityEngine.Random.Range(0f, 360f);
		this.wheel.rotation = Quaternion.Euler(0f, 0f, value);
		this.lastPos = this.wheel.rotation.eulerAngles.z;
		this.spinning = false;
		this.force = 0f;
		this.target = -1;
		this.blocked = false;
	}

    private void OnMouseDown()
    {
        if (this.blocked)
        {
            return;
        }

        this.dragging = true;
        // Only vertical pointer movement drives the drag.
        this.originalPos = GetMouse().y;
        this.prevPos = this.originalPos;
        this.offset = wheel.rotation.eulerAngles.z;
        this.force = 0f;

        if (this.stacked != null)
        {
            this.stacked.Clear();
        }
    }
    #endregion

    #region Mechanic
    // Forma de sumar su giro, dependiendo de los cambios en la dirección del dragueo. Registrado en pila, con tamaño especial
    private void Stack(float _ang)
	{
		if (this.stacked == null)
		{
			this.stacked = new List<float>();
		}

		// A direction change drops the history so only steps in the current direction count.
		if (this.dir != _ang < 0f)
		{
			this.stacked.Clear();
			this.dir = !this.dir;
		}

		if (this.stacked.Count >= this.max)
		{
			this.stacked.RemoveAt(0);
		}

		this.stacked.Add(_ang);
	}

	private void Update()
	{
		PlaceJaws();
		if (this.dragging)
		{
			Vector3 mouse = GetMouse();
			Vector2 pointer = new Vector2(mouse.x, mouse.y);

			// Ángulo respecto a la posición original del dragueo
			float dragAngle = Ang(this.originalPos, pointer.y);

            // Variación respecto a la posición anterior
            float step = Ang(this.prevPos, pointer.y);

            // Ang returns 0 to 360; steps above 180 become negative so small backward moves count
            // as backward.
            if (step > 180f)
            {
                // Pasa al negativo
                step -= 360f;
            }

            Stack(step);
            this.prevPos = pointer.y;

            // Se aplica la rotación
            this.wheel.rotation = Quaternion.Lerp(this.wheel.rotation, Quaternion.Euler(0f, 90f, this.offset + dragAngle), 10 * Time.deltaTime);
        }
        else
        {
            // Below max(1, 60 × deltaTime) the wheel counts as stopped, e.g. 2 at 30 fps; the menu
            // hears the result once.
            if (Mathf.Abs(this.force) < Mathf.Max(1f, Time.deltaTime * 60f))
            {
                this.force = 0f;
                if (this.spinning)
                {
                    this.spinning = false;
                    this.menu.Finish(this.target);
                    // Finalización
                }
            }
            else if (Mathf.Abs(this.force) > 50f)
            {
                // Frenado progresivo
                this.force = Mathf.Lerp(this.force, 0f, Time.deltaTime * 1f);
            }
            else
            {
                // The prize is picked once force is 50 or less, only during a real spin.
                if (this.spinning && this.target < 0)
                {
                    // Si sigo spinneando y aún no hay premio elegido, se elige el más cercano
                    this.target = this.GetNearestPrice();
                    // Sets the snap rate 50/(firstDis + 1) per second, so a prize 49° away is
                    // approached at 1/s.
                    this.firstDis = Mathf.Abs(Mathf.DeltaAngle(this.poses[this.target], this.wheel.rotation.eulerAngles.z));
                }

                // Actualizo velocidad de la fuerza. 
                // Si es positiva, es positiva y voy restando. Si es negativa, es negativa y voy sumando
                // (force > 0?1:-1) de esta forma me reduzco a 1 o -1. Signo del valor de la fuerza. Multiplico * 120f -> 120 grados /s
                this.force -= Time.deltaTime * 120f * ((this.force <= 0f) ? -1f : 1f);
            }

            // With a prize chosen the wheel eases to its angle; force then only decides when the
            // spin ends.
            if (this.target != -1)
            {
                this.wheel.rotation = Quaternion.Lerp(this.wheel.rotation, Quaternion.Euler(0f, 90f, this.poses[this.target]), Time.deltaTime * (50f / (this.firstDis + 1f)));
            }
            else
            {
                this.wheel.rotation = Quaternion.Euler(0f, 90f, this.wheel.rotation.eulerAngles.z + this.force * Time.deltaTime);
            }
        }

        // Suelto dragueo
        if (Input.GetMouseButtonUp(0) && this.dragging)
        {
            this.force = 0f;
            // Recuento total de elementos en stack
            foreach (float current in this.stacked)
            {
                // E.g. steps 10, 12 and 8 sum to 30, ×20 gives 600, which exceeds 500 and starts a
                // spin.
                this.force += current;
            }

            // Fuerza multiplicada x 20, para amplificar su efecto. Si no pasa de 500f, no es válido
            this.force *= 20f;
            
            if (Mathf.Abs(this.force) > 500f)
            {
                // Impulso aleatorio extra, limitado a 3000
                this.force += UnityEngine.Random.Range(50f, 100f) * 20f * ((this.force <= 0f) ? -1f : 1f);
                this.force = Mathf.Clamp(this.force, -3000f, 3000f);
                
                // Comienza giro
                this.spinning = true;
                this.blocked = true;
                this.menu.Started();
                // The hint arrow is turned off for good after the first real spin.
                PlayerPrefs.SetInt("wheelShowarrow", 0);
                StoreGeneral.instance.jackpot.showArrow = false;
            }
            else
            {
                // Si no se supera la fuerza mínima
                this.menu.Faster();
            }

            this.dragging = false;
        }

        // Sonidos de giro de ruleta
        Sound();
    }

	// Premio más cercano en la dirección del giro
	private int GetNearestPrice()
	{
		// Starts from the closest pose, then moves one index forward (positive force) or back
		// (negative) if that pose is behind; indices wrap between 0 and 6.
		int nearest = this.CalcPrice(0f);
		if (this.force > 0f)
		{
			if (this.poses[nearest] - this.wheel.rotation.eulerAngles.z < 0f)
			{
				nearest = (nearest + 1) % this.poses.Length;
			}
		}
		else if (this.poses[nearest] - this.wheel.rotation.eulerAngles.z > 0f)
		{
			if (nearest == 0)
			{
				nearest = this.poses.Length - 1;
			}
			else
			{
				nearest--;
			}
		}
		return nearest;
	}

	private void Sound()
	{
		// 360 * n son irrelevantes, los quitamos. Esto solo es para la Z
		float angle = this.wheel.rotation.eulerAngles.z % 360f;

		// Si la variación entre última posición y actual supera 300 ha pasado de 360 a 0 o al revés, y no suena
		if (this.soundCD <= 0f && Mathf.Abs(this.lastPos - angle) < 300f)
		{
			// Suena al pasar por cada premio
			foreach (float pose in this.poses)
			{
				// A click plays whenever a pose lies between the last and current angle;
				// PlayQuick's return value becomes the cooldown.
				if (pose > angle && pose < this.lastPos)
				{
					this.soundCD = Audio.instance.PlayQuick(Audio.Clips.Jackpot);
				}
				if (pose < angle && pose > this.lastPos)
				{
					this.soundCD = Audio.instance.PlayQuick(Audio.Clips.Jackpot);
				}
			}
		}
		else
		{
			// The cooldown only counts down on frames where the check is skipped.
			this.soundCD -= Time.deltaTime;
		}
		this.lastPos = angle;
	}

	// Apertura y cierre de mandíbulas
    private void PlaceJaws()
    {
        // Con premio elegido, se cierran
        if (this.target != -1)
        {
            // Sound and animation reset only on a change of state.
            if (!this.close)
            {
                Audio.instance.Play(Audio.Clips.JackpotClose, 1f, 0f);
                this.anim = 0f; // Reseteo los valores de animación
            }
            this.close = true;
        }
        else
        {
            // Abrir
            if (this.close)
            {
                Audio.instance.Play(Audio.Clips.JackpotClose, 1f, 0f);
                this.anim = 0f;  // Reseteo los valores de animación
            }
            this.close = false;
        }

        // From and To swap with close; SmoothStep clamps, so after 1.6 s the jaws rest at To.
        Vector3 downFrom = new Vector3(this.jawsDown.localPosition.x, (this.close) ? posOpenDown : posClosedDown, this.jawsDown.localPosition.z);
        Vector3 downTo = new Vector3(this.jawsDown.localPosition.x, (!this.close) ? posOpenDown : posClosedDown, this.jawsDown.localPosition.z);
        Vector3 upFrom = new Vector3(this.jawsUp.localPosition.x, (this.close) ? posOpenUp : posClosedUp, this.jawsUp.localPosition.z);
        Vector3 upTo = new Vector3(this.jawsUp.localPosition.x, (!this.close) ? posOpenUp : posClosedUp, this.jawsUp.localPosition.z);

        // Distinciones de animación: Cerrado -> Abierto o Abierto -> Cerrado
        this.anim += Time.deltaTime;
        this.jawsUp.localPosition = Vector3.Lerp(upFrom, upTo, Mathf.SmoothStep(0f, 1f, this.anim / animMax));
        this.jawsDown.localPosition = Vector3.Lerp(downFrom, downTo, Mathf.SmoothStep(0f, 1f, this.anim / animMax));
        
        // Número de premios
        int prizeCount = 7;
        // Only the sign of the wheel's z matters to Vector3.Angle.
        Vector3 facing = new Vector3(0f, 0f, this.wheel.transform.position.z * -1f);

        // Ángulo de visibilidad según la apertura de las mandíbulas
        float visibleAngle = Mathf.Lerp(70f, Jackpot.minAngle, Mathf.InverseLerp(posOpenUp, posClosedUp, this.jawsUp.localPosition.y));

        for (int i = 0; i < prizeCount; i++)
        {
            // Children must be named price1_image to price7_image, back1 to back7 and sep0 to sep6
            // for Find to succeed.
            GameObject price = this.wheel.transform.Find("Canvas/price" + (i + 1).ToString() + "_image").gameObject;
            GameObject back = this.wheel.transform.Find("Canvas/back" + (i + 1).ToString()).gameObject;
            GameObject sep = this.wheel.transform.Find("Canvas/sep" + i.ToString()).gameObject;
            // Si el ángulo respecto al centro de la rueda supera el de visibilidad, dejan de verse
            price.GetComponent<Image>().enabled = (Vector3.Angle(price.transform.position - this.wheel.position, facing) < visibleAngle);
            back.GetComponent<Image>().enabled = (Vector3.Angle(back.transform.position - this.wheel.position, facing) < visibleAngle);
            sep.GetComponent<Image>().enabled = (Vector3.Angle(sep.transform.position - this.wheel.position, facing) < visibleAngle);
        }
    }
    #endregion

    // Índice del premio más cercano al ángulo actual de la rueda
	private int CalcPrice(float _offset = 0f)
	{
		// Nearest by plain difference, e.g. 10° picks 31 and 355° picks 339.58.
		float angle = this.wheel.eulerAngles.z + _offset;
		angle %= 360f;
		int nearest = 0;
		for (int i = 1; i < this.poses.Length; i++)
		{
			if (Mathf.Abs(angle - this.poses[i]) < Mathf.Abs(angle - this.poses[nearest]))
			{
				nearest = i;
			}
		}
		return nearest;
	}

	// Posición del ratón relativa a la rueda
	private Vector2 GetMouse()
	{
		// Projects the pointer onto the z = 0 plane; the result is relative to the wheel centre.
		Ray ray = this.cam.ScreenPointToRay(Input.mousePosition);
		Plane plane = new Plane(Vector3.forward, Vector3.zero);
		float distance = 0f;
		plane.Raycast(ray, out distance);
		Vector3 relative = ray.GetPoint(distance) - this.wheel.position;
		return new Vector2(relative.x, relative.y);
	}

    // Calcula la variación de ángulo entre iteraciones respecto a manos
	private float Ang(float _a, float _b)
	{
		// Both vectors share x, so the angle depends only on the y values; a positive cross z
		// gives 360 − angle, keeping the result in 0 to 360.
		Vector2 from = new Vector2(-1f * this.wheel.position.z, _a);
		Vector2 to = new Vector2(-1f * this.wheel.position.z, _b);
		float angle = Vector2.Angle(from, to);

        // El signo del producto cruzado da el sentido
        Vector3 cross = Vector3.Cross(from, to);
		if (cross.z > 0f)
		{
			angle = 360f - angle;
		}
		return angle;
	}
}
