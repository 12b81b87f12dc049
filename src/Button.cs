/*
 * Acts as the game's single clickable button, and what a click does depends on the GameManager
 * state: it starts the game, ends a turn, or reloads the first scene once the game is over. It
 * tints its sprite on hover and press only in those same three states. On exit and release it
 * restores the colour captured in Awake. GameEnd switches the label to RESTART and shows the child
 * end panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Button : MonoBehaviour
{
    [SerializeField] protected AudioClip buttonAudio;

    Color _color;
    SpriteRenderer _spriteRenderer;
    TextMeshPro _textMeshPro;
    public GameObject win;
    public GameObject lost;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _color = _spriteRenderer.color;

        _textMeshPro = GetComponentInChildren<TextMeshPro>();
        // A child named GameEnd must exist; it starts hidden and is shown again only by GameEnd().
        transform.Find("GameEnd").gameObject.SetActive(false);

    }
    private void OnMouseUpAsButton()
    {
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.StartGame)
        {
            // Starting a game parks every owned card at the library position and hides it, then
            // shuffles the library before the first turn begins.
            CradManager.Instance.HideEveryCard();
            CradManager.Instance.ShuffleCards();
            GameManager.Instance.ChangeGameState(GameManager.EGameState.StartTurn);
            transform.Find("StartScreen").gameObject.SetActive(false);
            _textMeshPro.text = "ENDTURN";
        }
        else if(GameManager.Instance.GetGameState() == GameManager.EGameState.StandBy)
        {
            GameManager.Instance.ChangeGameState(GameManager.EGameState.EndTurn);
        }
        else if(GameManager.Instance.GetGameState() == GameManager.EGameState.GameEnd)
        {
            // Reloading build index 0 begins a fresh run.
            SceneManager.LoadScene(0);
        }
    }

    private void OnMouseEnter()
    {
        if (GameManager.Instance.GetGameState()==GameManager.EGameState.StandBy || GameManager.Instance.GetGameState() == GameManager.EGameState.StartGame|| GameManager.Instance.GetGameState() == GameManager.EGameState.GameEnd)
        {
            _spriteRenderer.color = new Color(1, 1, 1, .7f);
        }
    }

    private void OnMouseDown()
    {
        
        if (GameManager.Instance.GetGameState() == GameManager.EGameState.StandBy || GameManager.Instance.GetGameState() == GameManager.EGameState.StartGame||GameManager.Instance.GetGameState()==GameManager.EGameState.GameEnd)
        {
            _spriteRenderer.color = new Color(.7f, .7f, .7f, .9f);
            AudioManager.Instance.PlaySfx(buttonAudio);
        }
    }

    private void OnMouseExit()
    {
        _spriteRenderer.color = _color;
    }

    private void OnMouseUp()
    {
        _spriteRenderer.color = _color;

    }

    public void GameEnd()
    {
        _textMeshPro.text = "RESTART";
       transform.Find("GameEnd").gameObject.SetActive(true);
    }


    public void SetButtonText(string text)
    {
        _textMeshPro.text=text;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
