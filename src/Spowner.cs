/*
 * Generates the rows of entities that fall down the play field. Each wave is an array holding one
 * prefab or null per column. MakeSimpleWave builds the array, the Possible* and SpawnBonusSouls
 * passes adjust it, and SpawnWave spawns it from the pool at the top of the field. ConsumeSoul
 * moves the soul column by a random walk from wave to wave, so consecutive souls form a followable
 * path. MakeInterWave, MakeWallWave and SpawnLuciWave produce the variant rows, and EndLevel and
 * MakePortal keep at most one active portal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spowner : MonoBehaviour
{	
	/// <summary>
	/// Columns span from -Control.limit to +Control.limit.
	/// </summary>
	public float width { get { return Control.limit*2f; } }
	
	public GameObject mummy;
	public GameObject elemental;
	public GameObject succubus;
	public GameObject gargoyle;
	public GameObject brick;
	public GameObject megaBrick;
	public GameObject brickRotate;
	public GameObject brickGargoyle;
	public GameObject brickSpring;
	public GameObject soul;
	public GameObject soul_satan;
	public GameObject soul_satan1;
	public GameObject soul_satan2;
	public GameObject portal;
	public GameObject soul2;
	public GameObject soul3;
	public GameObject feather;
	public GameObject fireball_satan;
	public GameObject pinata;

	public GameObject[] powerups;
	
	private int slots = 4;
	private int lastSoul = 1;
	private float nextSpawn;
	
	public static Spowner instance;
	
	public static float maxTime = 0.8f;
	public static float difficulty = 0;
	public static float realDifficulty = 0;
	
	private readonly float[] difficultiesFirst = new float[]{5f,10f,50f,50f,100f,100f,200f,200f,350f,350f};
	private readonly float[] difficultiesNext = new float[]{100f,100f,100f,200f,200f,200f,350f,350f,350f};
	
	private bool mode = false;
	private bool pinataGiven = false;

	/// <summary>
	/// Nonzero right after the soul changes column; the next ConsumeSoul call then keeps the same
	/// column and resets it to 0. Only zero versus nonzero is ever tested.
	/// </summary>
	private float soulOffset = 0f;

	/// <summary>
	/// Waves left during which a soul on an edge column may not step outward, which would wrap it
	/// straight back.
	/// </summary>
	private int jumpCD = 0;

	void Start(){
		instance = this;
		Restart();
	}
	
	private int rotBrickMin = 0;
	
	/// <summary>
	/// Setting soulPack to 0 makes the next SpawnBonusSouls call choose a fresh pack of bonus
	/// positions.
	/// </summary>
	public void Restart(){
		difficulty = 0;
		realDifficulty = 0;
		lastWall = 0;
		soulPack = 0;
		slots = 3;
	}
	
	private List<int> souls2;
	private List<int> souls3;
	private int soulPack = 0;
	private const int soulpackMax = 10;
	private const int soul2Pick = 2;
	private const int soul3Pick = 2;

	private GameObject currentPortal;

	private float lastWall = 0;
	private float lastPowerup = 0;

	private bool IsSoul(GameObject _go){
		bool isSoul = false;
		isSoul = isSoul || (_go == soul);
		isSoul = isSoul || (_go == soul2);
		isSoul = isSoul || (_go == soul3);
		isSoul = isSoul || (_go == pinata);
		isSoul = isSoul || (_go == feather);
		foreach(GameObject g in powerups){
			isSoul = isSoul || (_go == g);
		}
		return isSoul;
	}

	/// <summary>
	/// Spawns each non-null entry at the centre of its column at y = 7, using the prefab's name as
	/// the key in the "Entities" pool. For example, Control.limit 3 gives a width of 6, so a
	/// 3-entry wave gets columns 2 wide centred at x = -2, 0 and 2. The returned array keeps the
	/// wave's indices and holds null where the wave had null.
	/// </summary>
	public GameObject[] SpawnWave(GameObject[] _wave){

		float	posY = 7f;
		float	offset = width/_wave.Length;
		GameObject[] ret = new GameObject[_wave.Length];
		for(int i = 0; i < _wave.Length; i++){
			
			float posX = -(width/2) + (offset)*(i+0.5f);
			Vector3 originPos = new Vector3(posX, posY, 0);
			
			if(_wave[i] !=null){

				GameObject obj = _wave[i];
				Vector3 move = Vector3.zero;
				ret[i] = PoolMaster.SpawnReference("Entities",obj.name,originPos+move,Quaternion.identity);
			
			}	
		}
		return ret;
	}

	/// <summary>
	/// Steps lastSoul by -1, 0 or +1, with each allowed option equally likely. Stepping past an
	/// edge wraps to the other side and sets jumpCD. A wrap is only possible while jumpCD is 0, so
	/// after the countdown below it always leaves jumpCD at exactly 5.
	/// </summary>
	int ConsumeSoul(){
		bool canJumpLeft = (!(jumpCD > 0 && lastSoul == 0));
		bool canJumpRight = (!(jumpCD > 0 && lastSoul == slots-1));
		if(jumpCD > 0)
			jumpCD--;

		int optionCount = 1;
		if(canJumpLeft)
			optionCount++;
		if(canJumpRight)
			optionCount++;

		int[] jumpOptions = new int[optionCount];

		int iOption = 0;
		if(canJumpLeft){
			jumpOptions[iOption] = -1;
			iOption++;
		}
		jumpOptions[iOption] = 0;
		iOption++;
		if(canJumpRight){
			jumpOptions[iOption] = 1;
		}

		int selectedOption = Random.Range(0,optionCount);

		int soulSlot = lastSoul;
		// Example: with slots 3, lastSoul 2 and jumpCD 0, option +1 gives 3, which wraps to 0 and
		// sets jumpCD to 5. The next call holds column 0 because soulOffset is set, and counts
		// jumpCD down to 4. The call after that allows only 0 or +1.
		if(soulOffset == 0){
			soulSlot += jumpOptions[selectedOption];
			if(soulSlot < 0){
				soulSlot = slots-1;
				jumpCD += 5;
			}else if(soulSlot >= slots){
				soulSlot = 0;
				jumpCD += 5;
			}
			if(soulSlot != lastSoul){
				soulOffset = selectedOption == 0? .5f:-.5f;
			}
		}else{
			soulOffset = 0;
		}
		lastSoul = soulSlot;
		return lastSoul;
	}

	void DoLineas(){
		float posY = 7f;
		float offset = width/slots;
		for(int i = 0; i < slots; i++){
			
			float posX = -(width/2) + (offset)*(i+0.5f);
			Vector3 originPos = new Vector3(posX, posY, 0);
			Vector3 originPosFloor = new Vector3(posX, -posY*1, 0);
			
			Debug.DrawLine(originPos, originPosFloor, Color.red);
			
		}
		Debug.DrawLine(new Vector3(-0.5f*width, posY, 0), new Vector3(-0.5f*width, -1f*posY, 0), Color.cyan);	
		Debug.DrawLine(new Vector3(0.5f*width, posY, 0), new Vector3(0.5f*width, -1f*posY, 0), Color.cyan);	
	}
	
	/// <summary>
	/// Fills the free columns in random order. Each draw is taken from [0, remaining budget], and
	/// the budget then drops by the draw times the current obstacle number. An obstacle is placed
	/// when the draw reaches 3 times that number and the number is at most limit. Example: at
	/// difficulty 10, a first draw of 4 places an obstacle and leaves 6, and the second draw would
	/// then need 6 from [0, 6], so it practically never places one.
	/// </summary>
	GameObject[] MakeSimpleWave(int _soul, float _difficulty, bool _enemies, int limit = int.MaxValue){

		slots = 3;
		float bricksVsEnemies = 0.6f;
		float remainingDifficulty = _difficulty;
		GameObject[] wave = new GameObject[slots];
		
		wave[_soul] = soul;

		//MIRAR LOS HUECOS LIBRES
		List<int> availableSlots = new List<int>();
		for(int i = 0; i < wave.Length; i++){
			GameObject obstacle = wave[i];
			if(obstacle == null){
				availableSlots.Add(i);
			}
		}

		// The duplicates weight the pick: mummy fills 4 of the 8 entries, elemental 2, gargoyle 1
		// and succubus 1.
		List<GameObject> enemies = new List<GameObject>();
		if(_enemies)
			enemies.Add(mummy);
		if(_enemies)
			enemies.Add(gargoyle);
		if(_enemies)
			enemies.Add(mummy);
		if(_enemies)
			enemies.Add(mummy);
		if(_enemies)
			enemies.Add(elemental);
		if(_enemies)
			enemies.Add(succubus);
		if(_enemies)
			enemies.Add(elemental);
		if(_enemies)
			enemies.Add(mummy);

		int currentDifficulty = 1;
		bool enemiesToSpawn = false;

		while(availableSlots.Count > 0){

			int selectedSlot = Random.Range(0, availableSlots.Count);

			float randomDifficulty = Random.Range(0f, remainingDifficulty);

			remainingDifficulty -= randomDifficulty * currentDifficulty;

			if(randomDifficulty >= 3f*currentDifficulty && currentDifficulty <= limit){
				
				// Allows at most one enemy per wave. With bricksVsEnemies at 0.6, an enemy is
				// chosen 40% of the time and a plain brick otherwise.
				if(!enemiesToSpawn && _enemies && Random.Range(0f,1f) > bricksVsEnemies){
					enemiesToSpawn = true;
					int selectedEnemyIndex = Random.Range(0, enemies.Count);
					wave[availableSlots[selectedSlot]] = enemies[selectedEnemyIndex];
					if(enemies[selectedEnemyIndex] == succubus){
						enemies.RemoveAll((GameObject obstacle) => { return obstacle == succubus; });
					}
				}else{
					wave[availableSlots[selectedSlot]] = brick;
				}

				currentDifficulty++;

			}

			availableSlots.RemoveAt(selectedSlot);
		}

		// The spring pass must run before ClearMovingPlatforms, which removes every plain brick
		// once a spring exists. As a result, the mega and rotating passes find no brick to replace
		// in a spring wave.
		wave = SpawnBonusSouls(wave, _soul);
		wave = PossibleSpringBrick(wave);
		wave = ClearMovingPlatforms(wave);
		wave = PossibleMegaBrick(wave);
		wave = PossibleRotBrick(wave);

		return wave;
	}
	
	/// <summary>
	/// The chance is 0.25 × clamp(difficulty/200): 12.5% at difficulty 100 and 25% from 200 up. A
	/// trigger sets rotBrickMin to 4, which blocks the next four calls, and this happens even when
	/// the wave holds no brick.
	/// </summary>
	GameObject[] PossibleRotBrick(GameObject[] _wave){
		float thres = Mathf.Clamp01(difficulty/200f);
		
		if(rotBrickMin<=0 && Random.Range(0f,1f) < 0.25f*thres){
			rotBrickMin = 4;

			List<int> bricks = new List<int>();
			int c = 0;
			foreach(GameObject w in _wave){
				if(w == brick){
					bricks.Add(c);
				}
				c++;
			}
			if(bricks.Count>0)
				_wave[bricks[Random.Range(0, bricks.Count)]] = brickRotate;
		}else{
			rotBrickMin--;
		}
		return _wave;
	}
	
	GameObject[] PossibleMegaBrick(GameObject[] _wave){
		float thres = Mathf.Clamp01(difficulty/200f);
		if(Random.Range(0f,1f) < 0.25f*thres){
			
			List<int> bricks = new List<int>();
			int c = 0;
			foreach(GameObject w in _wave){
				if(w == brick){
					bricks.Add(c);
				}
				c++;
			}
			if(bricks.Count>0)
				_wave[bricks[Random.Range(0, bricks.Count)]] = megaBrick;
		}
		return _wave;
	}
	/// <summary>
	/// Ramps up more slowly than the other brick passes: about 8.3% at difficulty 100, reaching 25%
	/// from 300 up.
	/// </summary>
	GameObject[] PossibleSpringBrick(GameObject[] _wave){
		float thres = Mathf.Clamp01(difficulty/300f);
		if(Random.Range(0f,1f) < 0.25f*thres){
			
			List<int> bricks = new List<int>();
			int c = 0;
			foreach(GameObject w in _wave){
				if(w == brick){
					bricks.Add(c);
				}
				c++;
			}
			if(bricks.Count>0)
				_wave[bricks[Random.Range(0, bricks.Count)]] = brickSpring;
		}
		return _wave;
	}
	
	/// <summary>
	/// Keeps only the first spring brick, and when one exists, clears every plain brick from the
	/// wave.
	/// </summary>
	GameObject[] ClearMovingPlatforms(GameObject[] _wave){
		
		bool foundSpring = false;
		for(int i = 0; i < _wave.Length; i++){
			if(_wave[i] == brickSpring){
				if(foundSpring){
					_wave[i] = null;
				}else{
					foundSpring = true;
				}
			}
		}
		if(foundSpring){
			for(int i = 0; i < _wave.Length; i++){
				if(_wave[i] == brick){
					_wave[i] = null;
				}
			}
		}
		
		return _wave;
	}
	
	GameObject[] SpawnGargoyles(GameObject[] _wave){
		for(int i = 0; i < _wave.Length; i++){
			if(_wave[i] == brick && Random.Range(0f,1f) < 0.066f){
				_wave[i] = gargoyle;
			}
		}
		return _wave;
	}
	
	/// <summary>
	/// Works in packs of 10 waves counted down by soulPack. At each refill, four distinct indices
	/// are drawn from 0 to 9: two go to souls2 and two to souls3, so the two sets never overlap. On
	/// a listed index, the regular soul becomes soul2 or soul3, but only once metros has reached
	/// the matching positive skill distance; unused indices are dropped at the next refill. After
	/// Restart, the first call only refills, and the following ten calls check indices 9 down to 0.
	/// </summary>
	GameObject[] SpawnBonusSouls(GameObject[] _wave, int _soulPlacement){
		if(souls2==null)
			souls2 = new List<int>();
		if(souls3==null)
			souls3 = new List<int>();
		soulPack--;
		float dist2 = Skills.GetValueDist2 ();
		if(dist2>0 && LevelSystem.instance.metros >= dist2){
			if(souls2.Contains(soulPack)){
				souls2.Remove(soulPack);
				_wave[_soulPlacement] = soul2;
			}
		}
		float dist3 = Skills.GetValueDist3();
		if(dist3>0 && LevelSystem.instance.metros >= dist3){
			if(souls3.Contains(soulPack)){
				souls3.Remove(soulPack);
				_wave[_soulPlacement] = soul3;
			}
		}
		if(soulPack <= 0){
			souls2.Clear();
			souls3.Clear();
			soulPack = soulpackMax;
			List<int> options = new List<int>();
			for(int i = 0; i < soulpackMax; i++){
				options.Add(i);
			}
			for(int i = 0; i < soul2Pick; i++){
				int index = Random.Range(0, options.Count);
				souls2.Add(options[index]);
				options.RemoveAt(index);
			}
			for(int i = 0; i < soul3Pick; i++){
				int index = Random.Range(0, options.Count);
				souls3.Add(options[index]);
				options.RemoveAt(index);
			}
		}
		
		return _wave;
	}

	void MakeFillerWave(float _difficulty, bool _enemies = true, int limit = int.MaxValue){

		int soul = ConsumeSoul();

		GameObject[] w = MakeSimpleWave(soul, _difficulty, _enemies, limit);
		SpawnWave(w);



	}
	
	/// <summary>
	/// Places five bricks width/4 apart, from -Control.limit to +Control.limit inclusive, so the
	/// outer bricks sit on the edges rather than at column centres. Each prefab entry is replaced
	/// by its spawned instance before the array is handed to BrickHive.
	/// </summary>
	public void MakeWallWave(){   
		GameObject[] wave = new GameObject[5];
		for(int i = 0; i < 5; i++){
			wave[i] = brick;
		}
		float	posY = 7f;
		float	offset = width/4;
		for(int i = 0; i < 5; i++){
			
			float posX = Control.limit*(-1) + (offset)*(i);
			Vector3 originPos = new Vector3(posX, posY, 0);
		
			wave[i] = PoolMaster.SpawnReference("Entities",wave[i].name,originPos,Quaternion.identity);

		}
		new BrickHive(wave);
	}

	public bool PortalPresent(){
		return currentPortal!=null && currentPortal.activeSelf;
	}

	void MakePortal(){
		float posY = 7f;
		
		Vector3 originPos = new Vector3(0, posY, 0);
		originPos += Vector3.up * 6f;
		
		currentPortal = PoolMaster.SpawnReference("Entities",portal.name,originPos,Quaternion.Euler(-10f,0f,0f));
		currentPortal.GetComponent<Portal>().cinematic = false;
	}

	/// <summary>
	/// Once lastWall exceeds 350, a brick wall replaces the wave. Otherwise the soul path still
	/// advances, but its column gets no soul: it becomes a brick when a draw from [0, difficulty]
	/// exceeds 50 (never at 50 or below, about half the time at 100), or stays empty.
	/// </summary>
	void MakeInterWave(float _difficulty, bool _enemies = true, int _limit = int.MaxValue){
		if(lastWall > 350f){
			MakeWallWave();
			lastWall = 0f;
		}else{
			
			int soul = ConsumeSoul();


			GameObject[] w = MakeSimpleWave(soul, _difficulty, _enemies, _limit);
			w[soul] = (Random.Range(0f,_difficulty)>50)? brick : null;

			// Resetting lastPowerup to a random value in [-100, 100] varies the gap before the
			// next powerup.
			if(lastPowerup > Skills.GetPowerupDistance()){
				
				int slot = Random.Range(0,slots);
				w[slot] = powerups[Random.Range(0,powerups.Length)];
				lastPowerup = Random.Range(-100f, 100f);
			}
			// The pinata and the feather may overwrite any column, including an enemy or the
			// powerup; the feather is applied last, so it wins a shared column.
			if(Random.Range(0f,1f) < 0.05f){
				int slot = Random.Range(0,slots);
				w[slot] = pinata;
			}
			if(Random.Range(0f,1f) < 0.002f){
				int slot = Random.Range(0,slots);
				w[slot] = feather;
			}

			SpawnWave(w);
		}
	}

	/// <summary>
	/// Columns are shifted by _wave.offset, and any position beyond ±Control.limit is wrapped back
	/// by one width. Example: with limit 3, 3 spaces and offset 2, column 2 lands at 4 and wraps to
	/// -2. Every entity spawns at _wave.origin and is given its column x as its target.
	/// </summary>
	void SpawnLuciWave(Satanas.LuciWave _wave){

		float offset = width/_wave.spaces;
		for(int i = 0; i < _wave.spaces; i++){
			float posX = -(width/2) + (offset)*(i+0.5f) + _wave.offset;
			if(posX > Control.limit){
				posX -= width;
			}else if(posX < -1f*Control.limit){
				posX += width;
			}
			// The soul column gets soul_satan and the other columns get a fireball or nothing.
			// spawnAllSouls overrides every column, and reward rows then pick soul_satan1 or
			// soul_satan2 at 50/50.
			GameObject selected = _wave.soul == i? soul_satan : (_wave.spawnFire? fireball_satan : null);
			if(_wave.spawnFire && !_wave.spawnAllSouls){
				Audio.instance.Play(Audio.Clips.Fireball, 1f, 0f);
			}
			if(_wave.spawnAllSouls){
				if(_wave.reward){
					selected = (Random.Range(0f,1f) <0.5f? soul_satan1 : soul_satan2);
				}else{
					selected = soul_satan;
				}
			}
			if(selected != null){
				GameObject spawned = PoolMaster.SpawnReference("Entities",selected.name, _wave.origin, Quaternion.identity);
				spawned.GetComponent<Entity>().xTarget = posX;
				spawned.GetComponent<Entity>().xTargeted = true;
			}
		}
	}

	private bool decidedInterWave = false;
	public bool pauseSpawnTilPortal = false;

	/// <summary>
	/// Spawns a portal only when asked and no portal is currently active.
	/// </summary>
	public void EndLevel(bool _mode, bool _makePortal = true){
		pauseSpawnTilPortal = false;
		mode = _mode;
		if(_makePortal && !PortalPresent()){
			MakePortal();
		}
	}

	public void EnteredPortal(){
		pauseSpawnTilPortal = false;
	}

	public void StartCounting(){
		decidedInterWave = true;
		nextSpawn = maxTime;
		lastPowerup = 0f;
		lastWall = 0f;
	}
	
	private float bonusPosition = 0;
	private float bonusPositionTime = 0f;
	private float bonusPositionSpeed = 0f;
	private float bonusSoulRatio = 0.2f;
	private float bonusSoulTime = 0.25f;

}
