/*
 * At startup, only when the platform is Android, Chartboost is told to use activities for
 * impressions.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public partial class LoopHandler : MonoBehaviour
{
    /// <summary>
    /// Unity calls Start once, before this component's first Update; overrides replace this check
    /// unless they call base.Start().
    /// </summary>
    public virtual void Start()
    {
        //init some stuff
        if (devicePlatform == PLATFORM_ANDROID)
        {
            Prime31.ChartboostAndroid.setImpressionsUseActivities(true);
        }
    }
}
