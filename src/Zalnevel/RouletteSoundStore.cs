/*
 * Picks and plays the roulette sound effects by resource name. Each Play method builds a name,
 * often with a random numbered suffix. PlayCommon fetches the clip through GetAudip from the
 * resource cache and hands it to the shared audio manager, and a missing clip is logged and not
 * played. The Rand methods only return a clip and leave playback to the caller. Instance is
 * overwritten by each Awake and is null before any has run.
 */
using UnityEngine;
using Tools;

namespace Zalnevel {
	public class RouletteSoundStore : SoundStore {
	
		public static RouletteSoundStore Instance;
		public RouletteSoundStore ()
		{}

		void Awake(){
			Instance = this;
		}

		public void PlayCommon (string name)
		{
			AudioClip clip = GetAudip (name);
			if (clip != null) {
				Tools.HNBehaviourSingleton <HNAudioManager>.Instance.Play (clip);
			}
		}

		public AudioClip GetAudip (string name)
		{
			AudioClip clip = Tools.HNSingleton<ResourceCacheManager>.Instance.GetAudio (name);
			if (clip == null) {
				Debug.LogError ("no find AudioClip:" + name);
			}
			return clip;
		}

		public void PlayChipSelected() {
			PlayCommon ("Nominal");
		}

		public void PlayBetUnavaible() {
		}

		public void PlayChipStackSound (int ChipCount){
			int Rand = 0;
			string soundName = string.Empty;
			// Counts fall into six bands (up to 1, 2-3, 4-5, 6-7, 8-10, above 10), each with its
			// own name family; e.g. 6 chips pick one of five variants from the 6-7 band.
			if(ChipCount <= 1){
				// Random.Range(0, 100) % n + 1 yields a suffix from 1 to n.
				Rand = Random.Range (0, 100)%2 + 1;//两个
				soundName = string.Format("sgreb_one_0{0}",Rand.ToString());
			}else if(ChipCount <= 3){
				Rand = Random.Range (0, 100)%5 +1;//五个
				soundName = string.Format("stolbik_po3_{0}",Rand);
			}else if(ChipCount <= 5){
				Rand = Random.Range (0, 100)%5 +1;//五个
				soundName = string.Format("stolbik_po5_{0}",Rand);
			}else if(ChipCount <= 7){
				Rand = Random.Range (0, 100)%5 +1;//五个
				soundName = string.Format("stolbik_po7_{0}",Rand);
			}else if(ChipCount <= 10){
				Rand = Random.Range (0, 100)%4 +1;//四个
				soundName = string.Format("stolbik_po10_{0}",Rand);
			}else{
				Rand = Random.Range (0, 100)%5 +1;//五个
				soundName = string.Format("stolbik_po15_{0}",Rand);
			}
			PlayCommon (soundName);
		}

		public void PlayPlaceFirstChipSfx(){
			PlayBet();
		}

		public void PlayPlaceNextChipSfx(){
			PlayBet ();
		}

		public void PlayRemoveOneChipSfx(){
			PlayBet ();
		}
		public void PlayRemoveAllChipSfx(){
			int Rand = Random.Range (0, 100)%6 + 1;
			string soundName = string.Format("sgreb_all_0{0}",Rand);
			PlayCommon (soundName);
		}

		//放一个筹码的声音
		public void PlayBet()
		{
			int Rand = Random.Range (0, 100)%10 + 1;
			// The 00 format pads to two digits, so 7 becomes 07 and 10 stays 10; other names get
			// their leading 0 from the format string instead.
			string temp = Rand.ToString("00");
			string soundName = string.Format("po_odnoy_sverhu_{0}",temp);//po_odnoy_sverhu_01
			PlayCommon (soundName);
		}

		public void PlayMove() {
			int Rand = Random.Range (0, 100)%10 + 1;
			string soundName = string.Format("lottery_scratch_{0}",Rand);
			PlayCommon (soundName);
		}

		public AudioClip RandMetalStrike(){
			string[] names = {"01_vbros_01","11_vbros_02"};
			// 0 to 99 modulo 2 picks either name with equal chance.
			int index = Random.Range (0, 100) % names.Length;
			string name = names [index];
			return GetAudip (name);
		}

		public AudioClip RandWoodStrike(){
			string[] names = {"01_vbros_02","11_vbros_03"};
			int index = Random.Range (0, 100) % names.Length;
			string name = names [index];
			return GetAudip (name);
		}

		public AudioClip RandFinalStrike(){
			return GetAudip ("01_vbros_03");
		}

		public AudioClip RandDot(){
			int Num1 = Random.Range (0, 100)%2;
			int rand = Random.Range (0, 100)%5 + 1;
			// Num1 gives a 0 or 1 prefix digit and rand a suffix from 1 to 5, so there are ten
			// possible names.
			string name = string.Format("{0}4_dot_par_0{1}",Num1,rand);
			return GetAudip (name);
		}

		public AudioClip RandLoopWood(){
			int Num1 = Random.Range (0, 100)%2;
			int Num2 = Random.Range (0, 100)%4 + 1;
			string name = string.Format("{0}2_loop_0{1}",Num1,Num2);
			return GetAudip (name);
		}

		public AudioClip RandLoopPlastic(){
			int Num1 = Random.Range (0, 100)%2;
			int Num2 = Random.Range (0, 100)%4 + 1;
			string name = string.Format("{0}3_loop_vnutri_0{1}",Num1,Num2);
			return GetAudip (name);
		}

		public AudioClip RandLaunch(){
			int Num1 = Random.Range (0, 100)%2;
			int rand = Random.Range (0, 100)%5 + 1;
			string name = string.Format("{0}6_otskok_0{1}",Num1,rand);
			return GetAudip (name);
		}

		public void PlayWeightSound(){
			int rand = Random.Range (0, 100)%3 + 1;
			string name = string.Format("dulja_{0}",rand);
			PlayCommon (name);
		}



		public void PlayBeginBet() {
		    PlayCommon( "placebets");
		}

		public void PlayLastBet() {
		    PlayCommon( "lastbets");
		}

		public void PlayFinishedBet() {
			PlayCommon( "nomorebets");
		}
	}
}
