/*
 * Loads the inspector-assigned tests into IQLibrary in Start, replacing any earlier list.
 */
using UnityEngine;

public class IQTestsManager : MonoBehaviour
{
    [SerializeField]
    private IQTest[] _tests;

    private void Start()
    {
        IQLibrary.SetTests(_tests);
    }
}
