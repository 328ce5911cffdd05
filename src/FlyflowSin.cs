using UnityEngine;

/// <summary>
/// A flying item, tagged "hp" or "dieall".
/// </summary>
public class FlyflowSin : MonoBehaviour
{
    public GameObject paticcal;

    public void OnEnablePaticcal()
    {
        paticcal.SetActive(true);
    }

    public void OnDestroyOb()
    {
        Destroy(gameObject);
    }
}
