/*
 * Holds the album type, chapter, boy and text strings for one story alert.
 */
using UnityEngine;

public class BoyAlbumStoryAlertInfo
{
	public string AlbumType = "Album_Nineteen";
	
	// ChapterNum
	public string ChapterNum;
	
	// StoryBoyNum
	public string StoryBoy;

	// Ment
	public string Ment;
}
