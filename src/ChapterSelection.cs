/*
 * Looks up four ChapterIcon slots from the children "Item0" to "Item3" in Awake. Initialize fills
 * them in order from Core's chapter list and sets each slot's lock state from the stats of that
 * chapter's first level. The selection also answers click queries and marks the selected chapter,
 * and UpdateLockingState simply reruns Initialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChapterSelection : BaseClass
{
	protected ChapterIcon[] m_ChapterIcons;
	
	void Awake()
	{
		m_ChapterIcons = new ChapterIcon[4];
		
		for( int i = 0; i < 4; i++ )
		{
			m_ChapterIcons[i] = transform.FindChild( "Item" + i ).GetComponentInChildren<ChapterIcon>();
		}
	}
	
	public void Initialize()
	{
		Core core = Core.Instance;

		IList<Chapter> chapters = core.Chapters;
		
		// The loop runs to chapters.Count over a four-slot array, so at most four chapters are
		// expected; slots past the count keep whatever Chapter they had.
		for( int i = 0; i < chapters.Count; i++ )
		{		
			Chapter chapter = chapters[i];
			
			m_ChapterIcons[i].Chapter = chapter;

			StoryLevelStats stats = core.GetStoryLevelStats( chapter.m_LevelsName[0] );
			
			// For example, with UnlockAllLevels false and stats.Lock true the icon is locked; with
			// UnlockAllLevels true every chapter is unlocked.
			m_ChapterIcons[i].IsLocked = !MainMenusManager.UnlockAllLevels && stats.Lock;
		}
	}
	
	public ChapterIcon GetClickedChapter( Vector2 contact )
	{
		foreach( ChapterIcon chapter in m_ChapterIcons )
		{
			if( chapter.IsClicked( contact ) )
			{
				return chapter;
			}
		}
		
		return null;
	}
	
	public void UpdateChapterIcon( Chapter selectedChapter )
	{
		foreach( ChapterIcon chapter in m_ChapterIcons )
		{
			// Each icon is compared with == against the selected chapter, so exactly the matching
			// slots get "Select" true.
			chapter.IsSelected = ( chapter.Chapter == selectedChapter );
		}
	}
	
	public void UpdateLockingState()
	{		
		Initialize();
	}
}
