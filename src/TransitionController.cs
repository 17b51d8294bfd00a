/*
 * Its three lifecycle methods have empty bodies, so it adds no behaviour.
 */
using UnityEngine;
using FairyGUI;

public class TransitionController : MonoBehaviour
{
    private void OnDestroy()
    {
    }

    private void Awake()
    {
    }

    void Start()
    {
    }
}
