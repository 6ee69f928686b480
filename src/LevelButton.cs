/*
 * Level-select button that shows saved stars and may lock the level. OnEnable sums three
 * PlayerPrefs flags for the level and enables the star objects from that total. When
 * Missions.main.lockLevels is set, a level with no score is locked unless the previous level has
 * some score. OnClick passes levelNumber to Missions.main.SetLevel unless the button is locked.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	public int levelNumber;
	public UILabel uiNumber;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	protected UIButton myBtn;
	protected UISprite mySprite;
	protected bool locked = false;
	
	void OnEnable ()
	{
		uiNumber.text = levelNumber.ToString();
		int score = 0;
		
		for(int i = 1; i <= 3; i ++)
		{
			score += PlayerPrefs.GetInt("Mission " + levelNumber.ToString() + " " + i.ToString());
		}
		
		// Total 3 shows all stars, 2 shows star1 and star3, 1 shows star2 only, and 0 shows none.
		star1.SetActive( (score == 2 || score == 3) );
		star2.SetActive( (score == 1 || score == 3) );
		star3.SetActive( (score == 2 || score == 3) );
		
		if(!myBtn)
		{
			myBtn = gameObject.GetComponent<UIButton>();
		}
		if(!mySprite)
		{
			mySprite = gameObject.GetComponent<UISprite>();
		}
		
		if( levelNumber == 1 )
		{
			// Level 1 skips the lock logic entirely.
			return;
		}
		
		if( score == 0 && Missions.main.lockLevels )
		{
			for(int i = 1; i <= 3; i ++)
			{
				// The score is still 0 here, so after this loop it holds only the previous level's
				// total.
				score += PlayerPrefs.GetInt("Mission " + (levelNumber - 1).ToString() + " " + i.ToString());
			}
			if(score == 0)
			{
				myBtn.enabled = false;
				mySprite.alpha = 0.25f;
				locked = true;
			}
			else
			{
				myBtn.enabled = true;
				mySprite.alpha = 1f;
				locked = false;
			}
		}
		else
		{
			myBtn.enabled = true;
			mySprite.alpha = 1f;
			locked = false;
		}
	}
	
	void OnClick ()
	{
		if(locked)
		{
			return;
		}
		
		Missions.main.SetLevel(levelNumber);
	}
	
	void Update ()
	{
	}
}
