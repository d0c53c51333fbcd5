using UnityEngine;
using MelviRia;

public class RCloudManager : MonoBehaviour
{
    public CloudSaveManager cloudManager;
}
