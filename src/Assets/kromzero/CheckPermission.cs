/*
 * Keeps a scene name in one static field that all code shares.
 */
using UnityEngine;

public class CheckPermission : MonoBehaviour
{
    public static string previousScene;
}
