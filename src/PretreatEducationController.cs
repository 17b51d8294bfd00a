/*
 * On destruction, calls OnDestroy on the EducationNode singleton when one exists.
 */
using UnityEngine;
using FairyGUI;

public class PretreatEducationController : MonoBehaviour
{
    private void OnDestroy()
    {
        if(EducationUI.EducationNode.Instance != null)
        {
            EducationUI.EducationNode.Instance.OnDestroy();
        }
    }
}
