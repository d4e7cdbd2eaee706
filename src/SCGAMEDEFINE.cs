using UnityEngine;

public class SCGAMEDEFINE
{
	public enum TouchMoveWay
	{
		CENTER,
		LEFT,
		RIGHT,
		UP,
		DOWN
	}
	public enum GameState
	{
		INIT,
		START,
		WAIT,
		READY,
		PLAYING,
		CLOSE,
		EXIT,
		TUTORIAL
	}
	public enum GamePlayerState
	{
		WAIT,
		READY,
		SHOT,
		SHOT_FINISH
	}
	public enum GameTurn
	{
		NONE,
		MY_TURN,
		OTHER_TURN
	}
	public enum SingleGameState
	{
		INIT,
		READY,
		WAIT_READY,
		SHOT,
		WAIT_SHOT,
		START,
		WAIT,
		PLAYING,
		END,
		CLOSE,
		EXIT
	}
	public enum GameResult
	{
		LOSE,
		WIN,
		DRAW,
		NONE
	}
	public enum StageType
	{
		RIFLE = 1,
		SNIPER
	}
	public const int GAME_TURN_DELAY = 200;
	public const int MAX_SHOT_SECOND = 15;
	public const float MAX_ZOOM_VALUE = 0.25f;
	public const float MIN_ZOOM_VALUE = 0.01f;
	public const int CHANGE_TARGET_MOVECOUNT = 0;
	public const int CHECK_CONTINUOUS_WIN_COUNT = 3;
	public const int CHECK_CONTINUOUS_LOSE_COUNT = -2;
	public const int SINGLE_STAGE_SELECT_COUNT = 20;

	/// <summary>
	/// Returns a point exactly fDistance from vecRef: x is uniform in [-d, d] and y is the matching
	/// circle height with a random sign. Example: d = 5 and x = 3 give y = 4 or -4.
	/// </summary>
	public static Vector2 DistanceRandomPosition(Vector2 vecRef, float fDistance)
	{
		float rndX = UnityEngine.Random.Range(-fDistance, fDistance);
		
		// 기준 좌표로부터 구한 랜덤 좌표(구하고자 하는 랜덤 원의 X값 위치)
		float fX = rndX;
			
		// 랜덤 원과 기준 원의 Y축 좌표차를 빗변으로 구함
		float fCircleY = (float)System.Math.Sqrt((fDistance * fDistance) - (fX * fX));
		// The argument of Sqrt is never negative because |fX| never exceeds fDistance.
		float fY = fCircleY;

		// An even roll out of 0..99 flips to the lower half of the circle, so each half has a 50%
		// chance.
		if (UnityEngine.Random.Range(0, 100) % 2 == 0)
			fY *= -1;

		return new Vector2(fX, fY) + vecRef;
	}

	/// <summary>
	/// Same as DistanceRandomPosition, but y is drawn between 0 and the circle height, so the
	/// result lies inside the circle rather than on it.
	/// </summary>
	public static Vector2 DistanceRandomPositionRange(Vector2 vecRef, float fDistance)
	{
		float rndX = UnityEngine.Random.Range(-fDistance, fDistance);
		
		// 기준 좌표로부터 구한 랜덤 좌표(구하고자 하는 랜덤 원의 X값 위치)
		float fX = rndX;
			
		// 랜덤 원과 기준 원의 Y축 좌표차를 빗변으로 구함
		float fCircleY = (float)System.Math.Sqrt((fDistance * fDistance) - (fX * fX));
		float fY = UnityEngine.Random.Range(0, fCircleY);

		if (UnityEngine.Random.Range(0, 100) % 2 == 0)
			fY *= -1;

		return new Vector2(fX, fY) + vecRef;
	}

	/// <summary>
	/// Vector3 overload: z is dropped and the result is the 2D point on the circle around (x, y);
	/// the log line prints the distance, which should equal fDistance.
	/// </summary>
	public static Vector2 DistanceRandomPosition(Vector3 vec3Ref, float fDistance)
	{
		Vector2 vecRef = new Vector2(vec3Ref.x, vec3Ref.y);
		
		float rndX = UnityEngine.Random.Range(-fDistance, fDistance);
		
		// 기준 좌표로부터 구한 랜덤 좌표(구하고자 하는 랜덤 원의 X값 위치)
		float fX = rndX;
			
		// 랜덤 원과 기준 원의 Y축 좌표차를 빗변으로 구함
		float fCircleY = (float)System.Math.Sqrt((fDistance * fDistance) - (fX * fX));
		float fY = fCircleY;
		
		if (UnityEngine.Random.Range(0, 100) % 2 == 0)
			fY *= -1;
		
		Vector2 vecResultPos = new Vector2(fX, fY) + vecRef;
		
		Debug.Log(string.Format("===== {0} / {1} / {2} / {3} / {4}", vecRef, rndX, vecResultPos.x, vecResultPos.y, Vector2.Distance(vecRef, vecResultPos)));

		return vecResultPos;
	}
}
