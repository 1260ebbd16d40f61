/*
 * Declares nothing of its own, so it only marks the objects it sits on.
 */
using UnityEngine;

public class LogoEffectHandler : MonoBehaviour
{
}
