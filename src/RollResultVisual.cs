/*
 * Slides a result label to posB, holds it there for two seconds, then eases it back to posA.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class RollResultVisual : MonoBehaviour
{
    [SerializeField] private Vector3 posA;
    [SerializeField] private Vector3 posB;

    private Vector3 _targetPos;
    private TextMeshPro _resultText;
    private Coroutine _showRoutine;

    private void Awake()
    {
        _targetPos = posA;
        _resultText = GetComponentInChildren<TextMeshPro>();
    }

    void FixedUpdate()
    {
        // Each physics step covers 20% of the remaining distance, so movement eases out.
        transform.position = Vector3.Lerp(transform.position, _targetPos, 0.2f);
    }

    IEnumerator ShowRollResultWait()
    {
        _targetPos = posB;
        transform.position = posA;
        yield return new WaitForSeconds(2f);
        _targetPos = posA;
    }
    
    public void ShowRollResult(int result)
    {
        _resultText.text = result.ToString();
        // Stops an earlier timer so it cannot send the label home before the new two seconds end.
        if (_showRoutine != null)
            StopCoroutine(_showRoutine);
        _showRoutine = StartCoroutine(ShowRollResultWait());
    }
}
