/*
 * Both methods have empty bodies, so calls to them do nothing.
 */
using UnityEngine;

public class SocialHandler : MonoBehaviour
{
    //--------------------------------------------------//
    public static void AchievementCheck( string reason = "all", int matches = 0 ) { }

    public static void PostHighscore() { }
}
