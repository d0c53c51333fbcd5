/*
 * Exposes a CloudSaveManager reference that is set from the Inspector.
 */
using UnityEngine;

public class RCloudManager : MonoBehaviour
{
    public CloudSaveManager cloudManager;
}
