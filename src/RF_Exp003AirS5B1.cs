/*
 * Plays a small or big explosion sound through SEManager, calling Stop on the same clip path
 * before each Play.
 */
using KanKikuchi.AudioManager;
using UnityEngine;



public class RF_Exp003AirS5B1 : MonoBehaviour
{
    public void ExplosionSE_Small()
    {
        SEManager.Instance.Stop("SE/SFX24-EnExp05");
        SEManager.Instance.Play("SE/SFX24-EnExp05");
    }
    public void ExplosionSE_Big()
    {
        SEManager.Instance.Stop("SE/SFX90-ASOExp01");
        SEManager.Instance.Play("SE/SFX90-ASOExp01");
    }
}
