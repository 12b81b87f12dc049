/*
 * Makes a number text clickable while the game is in RollNumber, turning it red and jittering it
 * during the roll. A click raises RollNumber so listeners such as Hero can apply a die result,
 * then returns the game to StandBy. That state change fires OnEndingRollNumber, which resets this
 * number's colour and position.
 */
using System;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

public class RollableNumber : MonoBehaviour
{
    private bool isShaking = false;
    private TextMeshPro _textMeshPro;
    private Vector3 oriPos;
    
    private void Awake()
    {
        _textMeshPro = GetComponent<TextMeshPro>();
    }

    private void Start()
    {
        GameManager.Instance.OnBeginRollNumber += StartShake;
        GameManager.Instance.OnEndingRollNumber += StopShake;
    }

    public event Action RollNumber;
    
    private void OnMouseDown()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.RollNumber)
        {
            RollNumber?.Invoke();
            GameManager.Instance.ChangeGameState(GameManager.EGameState.StandBy);
        }
    }

    private Vector2 randomOffset;
    private float shakeTimeCounter;

    private void FixedUpdate()
    {
        Shake();
    }

    /// <summary>
    /// Time.deltaTime here is the fixed step, so at 0.02 the intensity is 0.06. Integer
    /// Random.Range(-1, 1) yields -1 or 0, so each axis offset is 0 or -0.06.
    /// </summary>
    private void Shake()
    {
        if (!isShaking)
        {
            return;
        }
            var shakeIntensity = 3f * Time.deltaTime;
            randomOffset =
                new Vector2(Random.Range(-1, 1) * shakeIntensity, Random.Range(-1, 1) * shakeIntensity);
            transform.position = Vector3.Lerp(transform.position, new Vector3(oriPos.x + randomOffset.x, oriPos.y + randomOffset.y, oriPos.z),0.2f);
    }
    private void StartShake()
    {
        _textMeshPro.color = new Color(0.5f,0,0,1);
        if (!isShaking)
        {
            // Sends the owning card home first, so the recorded origin is the card's rest
            // position.
            if (transform.parent.parent.TryGetComponent(typeof(Card), out Component component))
            {
                (component as Card)?.MoveToDefaultPos();
            }
            
            // Recorded only when a shake starts, so repeated begin events keep the first origin.
            oriPos = transform.position;
            isShaking = true;
        }
    }
    private void StopShake()
    {
        
        _textMeshPro.color = new Color(0,0,0,1);
        // Snaps back to the recorded origin instead of easing, ending any leftover offset.
        transform.position = oriPos;
        isShaking = false;
    }

    private void OnDestroy()
    {
        // Removes the handlers so a destroyed number no longer reacts to roll events.
        GameManager.Instance.OnBeginRollNumber -= StartShake;
        GameManager.Instance.OnEndingRollNumber -= StopShake;
    }
}
