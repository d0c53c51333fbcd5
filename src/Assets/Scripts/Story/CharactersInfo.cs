/*
 * Loads the character list from the "Datas/CharactersInfoData" XML resource into a private list at
 * Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharactersInfo : MonoBehaviour
{
    List<CharactersData> characterInfoList = new List<CharactersData>();

    /// <summary>
    /// One XML record. Its string fields default to empty when not filled.
    /// </summary>
    public class CharactersData
    {
        public int Index;
        public string FirstName = string.Empty;
        public string LastName = string.Empty;
        public string FaceName_1 = string.Empty;
    }

    void Start()
    {
        this.LoadXml();
    }

    private void LoadXml()
    {
        this.characterInfoList = XmlParser.Read<CharactersData>("Datas/CharactersInfoData");
    }
}
