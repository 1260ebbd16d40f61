/*
 * Declares no members, so the text it sits on gains nothing from it.
 */
using UnityEngine;

public class ScoreOnScreenHandler : MonoBehaviour
{
}
