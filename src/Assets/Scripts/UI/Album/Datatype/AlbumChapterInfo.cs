/*
 * One row of the album chapter XML, with every field kept as text; AlbumChapterUnit parses
 * DecoRequire to an int.
 */
using UnityEngine;

public class AlbumChapterInfo
{
    public string AlbumType = string.Empty;
    public string ChapterTitle = string.Empty;
    public string DecoRequire = string.Empty;
    public string DefaultShowCharacter = string.Empty;
    public string ChapterNum = string.Empty;
}
