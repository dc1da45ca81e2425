/*
 * Builds one static lookup from sound event name to audio clip, so animation events can find their
 * clip by name. On Awake, the first instance walks every name in SpineController.Events, finds the
 * public field with exactly that name on this component by reflection and stores the clip it
 * holds. Later instances find the table already built and add nothing, so their assigned clips are
 * never used. The field names below are therefore tied to that enum and must match it letter for
 * letter.
 */
using System.Collections.Generic;
using UnityEngine;

public class DinoSound : MonoBehaviour {

	/// <summary>
	/// Shared by all instances and null until the first Awake. It keeps the clips of the instance
	/// that filled it even after that component is destroyed.
	/// </summary>
	public static Dictionary<string, AudioClip> sound;

	/// <summary>
	/// Each field is found by its name, so renaming one still compiles but breaks the lookup at run
	/// time. A field left unassigned in the Inspector is stored as a null clip.
	/// </summary>
	public AudioClip SE_DINO_DASH;
	public AudioClip SE_DINO_DASH2;
	public AudioClip SE_DINO_DASH3;

	public AudioClip SE_DINO_UNARU;
	public AudioClip SE_DINO_EYE;
	public AudioClip SE_DINO_FOOTSTEP;
	public AudioClip SE_DINO_FOOTSTEP2;
	public AudioClip SE_DINO_FOOTSTEP_ICE;
	public AudioClip SE_DINO_ATK1;
	public AudioClip SE_DINO_ATK2;
	public AudioClip SE_DINO_ATK3;
	public AudioClip SE_DINO_ATK_STONE;
	public AudioClip SE_DINO_BEAM;
	public AudioClip SE_DINO_BEAM2;
	public AudioClip SE_DINO_BEAM3;
	public AudioClip SE_DINO_BEAM4;
	public AudioClip SE_DINO_BEAM5;
	public AudioClip SE_DINO_BEAMGAGE;
	public AudioClip SE_DINO_BOOM;
	public AudioClip SE_DINO_GUN;
	public AudioClip SE_DINO_SHILDE;
	public AudioClip SE_DINO_SHILDE2;
	public AudioClip SE_DINO_WARP1;
	public AudioClip SE_DINO_WARP2;
	public AudioClip SE_DINO_WARP3;
	public AudioClip SE_DINO_WARP4;

	public AudioClip SE_DINO_CRY;
	public AudioClip SE_DINO_CHARGE_SHORT;
	public AudioClip SE_DINO_BOOST_SHORT;
	public AudioClip SE_DINO_GUN1;
	public AudioClip SE_DINO_BOOST_SHARP;
	public AudioClip SE_DINO_COMPUTER;
	public AudioClip SE_DINO_EMERALD;
	public AudioClip SE_DINO_FIRE;
	public AudioClip SE_DINO_SIREN;
	public AudioClip SE_DINO_MISSLE;
	public AudioClip SE_DINO_STONESLIDE;
	public AudioClip SE_DINO_SWORD1;
	public AudioClip SE_DINO_SWORD2;
	public AudioClip SE_DINO_SWORD3;
	public AudioClip SE_DINO_SWORD4;
	public AudioClip SE_DINO_SWORD5;
	public AudioClip SE_DINO_IRONBREAK;
	public AudioClip SE_DINO_BIGSPARK1;
	public AudioClip SE_DINO_BIGSPARK2;
	public AudioClip SE_DINO_BIGSPARK3;
	public AudioClip SE_DINO_BIGSPARK4;
	public AudioClip SE_DINO_BIGSPARK5;
	public AudioClip SE_DINO_BIGSPARK6;
	public AudioClip SE_DINO_BIGSPARK7;

	public AudioClip SE_DINO_ITEM_EQU;
	public AudioClip SE_DINO_RELOAD;
	public AudioClip SE_DINO_EMPTY_BULLET;
	public AudioClip SE_DINO_CRY_HIGHTONE;
	public AudioClip SE_DINO_WING;
	public AudioClip SE_DINO_SEARCH_BUSH;
	public AudioClip SE_DINO_ROBOT_MOVE;
	public AudioClip SE_DINO_ROBOT_MOVE2;
	public AudioClip SE_DINO_SELL;
	public AudioClip SE_DINO_ICE_STICK;
	public AudioClip SE_DINO_STEAM;
	public AudioClip SE_DINO_WATERLONG;
	public AudioClip SE_DINO_EXPLO;
	public AudioClip SE_DINO_BUFF1;
	public AudioClip SE_DINO_BUFF2;
	public AudioClip SE_DINO_BUFF3;

	public AudioClip SE_DINO_SPARK1;
	public AudioClip SE_DINO_SPARK2;
	public AudioClip SE_DINO_DASH_FIRE;
	public AudioClip SE_DINO_ATK_FIRE;
	public AudioClip SE_DINO_ATK_FIRE2;
	public AudioClip SE_DINO_ATK_FIRE3;
	public AudioClip SE_DINO_ATK_FIRE4;
	public AudioClip SE_DINO_ICE_BREATH;

	public AudioClip SE_DINO_MISSLE_ICE;
	public AudioClip SE_DINO_SWIM1;
	public AudioClip SE_DINO_SWIM2;
	public AudioClip SE_DINO_IRON_SHAKE;
	public AudioClip SE_DINO_BUBBLE1;
	public AudioClip SE_DINO_BUBBLE2;

	public AudioClip SE_DINO_GUN2;
	public AudioClip SE_DINO_GUN3;
	public AudioClip SE_DINO_WATER1;

	public AudioClip SE_DINO_WATER2;
	public AudioClip SE_DINO_HEAL;
	public AudioClip SE_DINO_WIND;
	public AudioClip SE_DINO_BLACKHOLE;
	public AudioClip SE_DINO_BUFF4;
	public AudioClip SE_DINO_ATK_DARK1;
	public AudioClip SE_DINO_ATK_DARK2;

	public AudioClip SE_DINO_WHIP;
	public AudioClip SE_DINO_WHIP2;
	public AudioClip SE_DINO_COMBINE;
	public AudioClip SE_DINO_ENGINE;

	public AudioClip SE_DINO_CAR_BREAK;
	public AudioClip SE_DINO_CAR_HORN;
	public AudioClip SE_DINO_DASH_HELI;
	public AudioClip SE_DINO_HELI_OFF;
	public AudioClip SE_DINO_HELI_ON;
	public AudioClip SE_DINO_IRON_SHORT;
	public AudioClip SE_DINO_ICE_AURORA;
	public AudioClip SE_DINO_MOTER;
	public AudioClip SE_DINO_MOTER2;
	public AudioClip SE_DINO_ROAR;
	public AudioClip SE_DINO_CRY_MSTR;

	public AudioClip SE_DINO_CATERPILLAR;
	public AudioClip SE_DINO_IRON_HIT;
	public AudioClip SE_DINO_SWAMP_SHORT;
	public AudioClip SE_DINO_SWAMP_HIT;

	public AudioClip SE_DINO_WIND2;
	public AudioClip SE_DINO_BIKE;
	public AudioClip SE_DINO_BIKE2;
	public AudioClip SE_DINO_BIKE3;
	public AudioClip SE_DINO_CHAINSAW;
    public AudioClip SE_ROBOTCOME;
    public AudioClip SE_DINO_LIGHT;
	public AudioClip SE_DINO_WAVE;
	public AudioClip SE_DINO_CRY_FEAR;
	public AudioClip SE_DINO_CRY_BIG;

    [Space]
	public AudioClip SE_DINO_BITE1;
	public AudioClip SE_DINO_DRIVE;
	public AudioClip SE_DINO_DROP_BALL;
	public AudioClip SE_DINO_CARENGINE;
	public AudioClip SE_DINO_CAR_ENGINE1;
	public AudioClip SE_DINO_CAR_ENGINE2;
	public AudioClip SE_DINO_CAR_ENGINE3;
	public AudioClip SE_DINO_BIKE_MOVE;
	public AudioClip SE_DINO_CARMOVE2;
	public AudioClip SE_DINO_GRILL1;
	public AudioClip SE_DINO_GRILL2;
	public AudioClip SE_DINO_SAND1;
	public AudioClip SE_DINO_SAND2;
	public AudioClip SE_DINO_SPLASH3;
	public AudioClip SE_DINO_WATER3;
	public AudioClip SE_DINO_WATER4;

	void Awake () {
		Init ();
	}

	void Init() {
		// The null check makes the table get built only once for as long as the static field
		// lives, however many components wake.
		if (sound == null) {
			sound = new Dictionary<string, AudioClip> ();

			string[] soundEventNames = System.Enum.GetNames (typeof(SpineController.Events));

			for (int i = 0; i < soundEventNames.Length; i++) {
				// GetField returns null when an event name has no public field of that name, and
				// GetValue then throws, stopping the build partway with the dictionary already
				// assigned. A field of another type yields null through the as cast.
				AudioClip clip = GetType ().GetField (soundEventNames [i]).GetValue (this) as AudioClip;
				// Enum names are unique, so Add meets no duplicate keys here, and fields whose
				// names are not in the enum are never added.
				sound.Add (soundEventNames [i], clip);
			}
		}
	}
}
