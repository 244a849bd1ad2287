/*
 * Routes score and achievement reporting to the Google Play Games manager. reportScore forwards
 * the score unchanged. updateAchievements turns the player's level, points and ending flag into
 * progress values and passes all seven of them in a single unlock call.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;


public class RankingManager {
	
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="_init")]
    private static extern void _init();
    
    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="_reportScore")]
    private static extern void _reportScore(long bestHeight);
	
	[System.Runtime.InteropServices.DllImport("__Internal", EntryPoint="_updateArchivements")]
	private static extern void _updateArchivements(float percentLv2,float percentLv12,float percentLv27,float percentEnding,float percentPointOver1000,float percentPointOver10000,float percentPointOver100000);
    	
	public static void  init () {
    }

    public static void  reportScore (long score) {
		GooglePlayGamesManager.Instance.PostScoreToLeaderboard (score);
	}

	public static void updateAchievements(){
		UserInfo userInfo = UserInfoService.GetUserInfo ();

		// Level and points are widened to float, divided in double and narrowed back to float.
		float baseLevel = userInfo.Level;
		float basePoints = userInfo.Point;
		float bestEnding = 0;
		if (SingletonMono<GameConfig>.Instance.playedEnding) {
			bestEnding = 100;
		}
		// Each value is the stat divided by its target and is not clamped: level 6 gives 3.0, 0.5
		// and about 0.22, and 2500 points give 2.5, 0.25 and 0.025.
		float percentLv2 = (float)(baseLevel / 2.0d);
		float percentLv12 = (float)(baseLevel / 12.0d);
		float percentLv27 = (float)(baseLevel / 27.0d);
		float percentPointOver1000 = (float)(basePoints / 1000.0d);
		float percentPointOver10000 = (float)(basePoints / 10000.0d);
		float percentPointOver100000 = (float)(basePoints / 100000.0d);
		GooglePlayGamesManager.Instance.UnlockAchievement (percentLv2, percentLv12, percentLv27, bestEnding, percentPointOver1000, percentPointOver10000, percentPointOver100000);
	}
}
