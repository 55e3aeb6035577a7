/*
 * Static hooks with empty bodies, so calling any of them, including RequestResume, has no effect.
 */
using UnityEngine;

public class Priritec_Sugotoku : MonoBehaviour
{
    public static void RequestResume()
    {
        QueryPriritecCount();
    }

    public static void Sugotoku_ShowDocomoPrivacyPolicy()
    {
    }

    public static void QueryPriritecCount()
    {
    }

}
