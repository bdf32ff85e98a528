/*
 * The base class for pooled falling objects. Each FixedUpdate it takes a position from MoveUpdate,
 * despawns the object once it drops below final (calling onLost, then OnLost), and runs
 * GameUpdate. While doCarry is set, it instead steers toward the carry target. The default
 * MoveUpdate falls at Control speed, can bend along a line toward xTarget, and pulls toward the
 * player once magnetized. OnEnable restores the scale captured on the first enable and records the
 * start point for the targeting line.
 */
using UnityEngine;

public class Entity : MonoBehaviour
{
	#region Variables
	public bool magnetic = true;
	public bool dashMagnetic = false;
	public System.Action<Entity> onLost;
	public bool xTargeted;
	public float xTarget;
	public Vector3 original;

    /// <summary>
    /// OnEnable does not reset this, so a value set by ExtendFinal carries over when the object is
    /// reused from the pool.
    /// </summary>
    private float final = -7.7f;
    private Vector3 prefabScale;
    private bool gotScale;
    private Vector3 carryTarget;
    public bool doCarry;
    public bool alreadyMagnetized;
	#endregion

    public virtual void OnEnable()
    {
        // The scale is captured only once, so later changes such as Soul's shrinking are undone on
        // reuse.
        if (!this.gotScale)
        {
            this.prefabScale = base.transform.localScale;
            this.gotScale = true;
        }

        base.transform.localScale = this.prefabScale;

        original = base.transform.position;
        alreadyMagnetized = false;
    }

    public void ExtendFinal(float _final)
    {
        this.final = _final;
    }

    public void FixedUpdate()
    {
        if (!doCarry)
        {
            Vector3 newPos = this.MoveUpdate();

            // El escenario acaba en -10
            if (gameObject.tag == "Scenario")
            {
                // Scenario objects overwrite final every step, so ExtendFinal has no effect on
                // them.
                final = -10;
            }

            base.transform.position = newPos;

            // Final de camino
           if (base.transform.position.y <= this.final)
            {
                if (this.onLost != null)
                {
                    this.onLost(this);
                }

                this.OnLost();
                PoolMaster.Despawn(base.gameObject);
            }

            GameUpdate();
        }
        else
        {
            Carry(carryTarget);
        }
    }

    public virtual void OnLost()
    {

    }

	public void Carry(Vector3 _position)
	{
		// Called once from outside, then again every FixedUpdate with the stored target until it
		// arrives.
		this.doCarry = true;
		this.carryTarget = _position;

		foreach (Collider2D c in GetComponents<Collider2D>())
		{
			c.enabled = false;
		}

		// Each step closes a fraction of the remaining distance: with a 0.02 s step, 6%.
		Vector3 newPos = Vector3.Lerp(transform.position, carryTarget, Time.fixedDeltaTime*3f);

		// Finalizado
		if(Vector3.Distance(carryTarget, transform.position) < 0.5f)
		{
			newPos.z = 0.02f;
			doCarry = false;

			foreach (Collider2D c in GetComponents<Collider2D>())
			{
				c.enabled = true;
			}

			// Rerunning the virtual OnEnable resets scale, origin, magnetism and any subclass
			// state, as if the object had just spawned.
			OnEnable();

		}

		transform.position = newPos;
	}

    public virtual void GameUpdate()
    {
    }

    public bool IsMagnetized(Vector3 _newPos)
    {
        // Magnetic objects are pulled while the global magnet or a dash is active; dash-magnetic
        // objects are pulled only during a dash.
        bool canBeAttracted = (this.magnetic && (Control.magnetic || Control.instance.iDash > 0f)) || (this.dashMagnetic && Control.instance.iDash > 0f);
        bool inBounds = _newPos.y < 2;
        bool isMagnetized = canBeAttracted && inBounds;


        // Magnetism is sticky: once on, it stays on until OnEnable clears it.
        isMagnetized = alreadyMagnetized || isMagnetized;
        alreadyMagnetized = isMagnetized;

        return isMagnetized;
    }

    public virtual Vector3 MoveUpdate()
    {
        if (Control.dead)
        {
            return this.transform.position;
        }
        // Bajar normalmente
        Vector3 newPos = this.transform.position + (Vector3.up * -1f * Control.speed * Time.fixedDeltaTime * Control.speedMult) * Control.globalMult;


        // Ajustar el objetivo con referencia a la altura del player
        float playerHeight = Control.instance.player.transform.position.y;

        // Ajustarme en función de mi destino
        if (xTargeted)
        {
            // Distancia en altura recorrida respecto a la total. Ratio
            float ratio = (original.y - newPos.y) / (Mathf.Abs(original.y - playerHeight));

            // Posición sobre la recta que lleva hacia el objetivo
            float pseudoNewPosX = original.x + ratio * (xTarget - original.x);

            newPos.x = pseudoNewPosX;
        }

        // MAGNETIZAR
        if (IsMagnetized(newPos))
        {
            // An object beyond ±(limit + 0.25) is shifted by twice that amount to the opposite
            // side.
            float limitX = 0.25f + Control.limit;
            float playerX = Control.instance.player.transform.position.x;
            // Si estoy fuera por la derecha
            if (transform.position.x > limitX)
            {
                // Muevo mi posición a la izquierda
                transform.position -= Vector3.right * limitX * 2;
            }
            // Si estoy fuera por la izquierda
            if (transform.position.x < -1 * limitX)
            {
                // Muevo mi posición a la derecha
                transform.position += Vector3.right * limitX * 2;
            }

            // Ya he recolocado la posición. Ahora la ajusto respecto a la altura
            newPos.x = transform.position.x +
                        (transform.position.x - playerX) / // Inclinación en x
                          ((Control.instance.player.transform.position.y - transform.position.y) / // Valor Y de la altura de seguimiento actual
                            (Control.speed * Control.speedMult)
                            ) *
                        Time.fixedDeltaTime;

            // The object drops between 15 and 30 units per second, faster as 2y - playerY falls
            // toward 0, and never goes below the player's height.
            newPos.y = Mathf.Clamp((transform.position.y - ((2 - Mathf.Clamp01((transform.position.y - (Control.instance.player.transform.position.y - transform.position.y)) / 7)) * 15 * Time.fixedDeltaTime)), Control.instance.player.transform.position.y, float.MaxValue);

            // Once it reaches the player's height, x snaps onto the player.
            if (newPos.y <= Control.instance.player.transform.position.y)
            {
                newPos.x = Control.instance.player.transform.position.x;
            }

        }

        return newPos;
    }
}
