/*
 * Builds and runs one puzzle prefab. init gathers the children of the placeholder,
 * shown-placeholder and piece groups into lists, shuffles the pieces, parks each on a placeholder
 * and tweens it into the pieces group. The first showedPlaceholders.Count pieces become draggable;
 * the rest wait invisibly in hiddenPieces. When PuzzleItemController reports a placement,
 * completedPieces grows, showNextItem brings in the next hidden piece, and checkForWin calls
 * PlaygroundController.win once every piece is placed. Collider toggling lets only one piece be
 * dragged at a time, and release stops the level audio and destroys the pieces, the placeholders
 * and this object.
 */
using System;
using System.Collections.Generic;
using AdmobAd;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class PuzzleController : MonoBehaviour
{
    public CharacterAnimatorController animator;
    /// <summary>
    /// The lists are created in init, so pause, resume, process and release need init to have run
    /// first.
    /// </summary>
    public List<PuzzleItemController> pieces { get; set; }
    public List<Transform> placeholders { get; set; }
 
    public GameObject piecesGroup;
    public GameObject placeholdersGroup;
    public GameObject showedPlaceholdersGroup;
    public List<Transform> showedPlaceholders { get; set; }
    public List<PuzzleItemController> hiddenPieces { get; set; }
    public GameObject completedPuzzle;
    public GameObject puzzle;
    /// <summary>
    /// Raised by PuzzleItemController on each placement and compared with pieces.Count in
    /// checkForWin.
    /// </summary>
    public int completedPieces { get; set; }
    public Transform frame;
    public Transform BG;
    public AudioClip soundNameStart;
    public AudioClip soundNameFinish;

    public List<Animator> environmentController;
    
    public List<Animator> environment;
    public List<AudioClip> BackgGroundAudio;
    public AdLayout SmallBannerPosition;
    public void RepositionSmallBanner(AdLayout BannerAdPosition)
    {
        ManagerGoogle.Instance.RepositionBanner(BannerAdPosition);
    }

    /// <summary>
    /// Only unplaced pieces are touched here; placed pieces keep their colliders off while paused
    /// and after resume.
    /// </summary>
    public void pause()
    {
        foreach (PuzzleItemController piece in pieces)
        {
            if (!piece.isPlaced)
            {
                piece.collider2D.enabled = false;
            }

        }
    }

    public void resume()
    {
        foreach (PuzzleItemController piece in pieces)
        {
            if (!piece.isPlaced)
            {
                piece.collider2D.enabled = true;
            }
        }
    }

    
    private int nextItemIndex;

    

    public void init()
    {
        RepositionSmallBanner(SmallBannerPosition);
        pieces = new List<PuzzleItemController>();
        placeholders = new List<Transform>();
        showedPlaceholders = new List<Transform>();
        hiddenPieces = new List<PuzzleItemController>();
        completedPuzzle.SetActive(false);

        foreach (Transform placeholder in placeholdersGroup.transform)
        {
            placeholders.Add(placeholder);
        }

        foreach (Transform placeholder in showedPlaceholdersGroup.transform)
        {
            showedPlaceholders.Add(placeholder);
        }

        foreach (Transform piece in piecesGroup.transform)
        {
            pieces.Add(piece.GetComponent<PuzzleItemController>());
        }

        // The shuffled order decides which pieces start visible and which wait in hiddenPieces.
        pieces = Utils.Shuffle(pieces);

        for (var i = 0; i < pieces.Count; i++)
        {
            // Each piece's placeholder is its parent, and its placed position is that parent's
            // origin. There must be at least as many placeholders as pieces.
            pieces[i].transform.parent = placeholders[i].transform;
            pieces[i].transform.position = new Vector3(pieces[i].transform.position.x,
                                                       pieces[i].transform.position.y,
                                                       pieces[i].transform.position.z +i * 0.01f);
        }
        
        foreach (var piece in pieces)
        {
            piece.transform.localPosition = Vector2.zero;
            // Colliders stay off until the intro tween finishes, so pieces cannot be grabbed
            // mid-animation.
            piece.collider2D.enabled = false;
        }

        for (int num = 0; num < pieces.Count;num++ )
        {
            // The loop variable is copied because the completion callback runs later and must see
            // this iteration's index, not the final value of num.
            var index = num;
            if (num < showedPlaceholders.Count)
            {
                pieces[num].placeholder = showedPlaceholders[num];
            }
            else
            {
                hiddenPieces.Add(pieces[num]);
            }

            var piece = pieces[num];
            // Intro: after a 0.3 s delay the piece grows to 1.5 over 0.5 s while turning to a
            // random z angle of up to 30 degrees either way. It then shrinks to 1, straightens,
            // flies to the pieces group in 0.4 s and grows to 1.5 again.
            piece.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).SetDelay(0.3f).
                OnStart(() => piece.transform.DORotate(new Vector3(0, 0, Random.Range(0, PlaygroundController.RandomSign() * 30)), 0.4f)).
                OnComplete(()=>
                               {
                                   piece.transform.DOScale(Vector3.one, 0.5f);
                                   piece.transform.DORotate(Vector3.zero, 0.3f);
                                   // This goes through PlaygroundController.Instance.puzzle, which
                                   // PlaygroundController assigns before calling init, so it
                                   // refers to this controller.
                                   piece.transform.DOMove(PlaygroundController.Instance.puzzle.piecesGroup.transform.position, 0.4f).
                                       OnComplete(() =>
                                                  piece.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() =>
                                                      {
                                                          if (index < showedPlaceholders.Count)
                                                          {
                                                              piece.collider2D.enabled = true;
                                                          }
                                                          else
                                                          {
                                                              // Hidden pieces finish at the pieces group with zero
                                                              // scale, invisible and unclickable until
                                                              // showNextItem.
                                                              piece.transform.localScale = Vector2.zero;
                                                          }
                                                      }));
                               });
        }



        playLevelBg();
    }

    /// <summary>
    /// Hidden pieces come out in order, first in first out. Callers must check that hiddenPieces is
    /// not empty, because index 0 would throw otherwise.
    /// </summary>
    public void showNextItem(PuzzleItemController placed)
    {
        var piece = hiddenPieces[0];
        hiddenPieces.RemoveAt(0);
        piece.placeholder = placed.placeholder;
        // The new piece appears at the shown placeholder the placed piece held and keeps its own z
        // depth. Its collider is enabled only after it has grown to 1.5.
        piece.transform.position = new Vector3(piece.placeholder.position.x, piece.placeholder.position.y, piece.transform.position.z);
        piece.transform.DOScale(new Vector3(1.5f, 1.5f, 1), 0.5f).OnComplete(() => piece.collider2D.enabled = true);
    }

    public void release()
    {
        // Stops every level background source that playLevelBg may have started.
        foreach (var source in LanguageAudio.Instance.LevelBG)
        {
            AudioController.StopMusic(source);
        }
        foreach (Transform placeholder in placeholders)
        {
            Destroy(placeholder.gameObject);
        }
        placeholders.Clear();
        foreach (PuzzleItemController piece in pieces)
        {
            Destroy(piece.gameObject);
        }
        pieces.Clear();
        // The character triggers are fired here as well as by PlaygroundController.releaseLevel,
        // so they are set whichever path removes the puzzle.
        PlaygroundController.Instance.peppaController[GameManager.Instance.getGameType].animator.SetTrigger("Game Over");
       
        PlaygroundController.Instance.claraController.animator.SetTrigger("Game Over");
        Destroy(gameObject);

    }

    public void playLevelBg()
    {
        // Each background clip loops on its own free LevelBG source.
        foreach (var sound in BackgGroundAudio)
        {
            AudioController.PlayMusic(LanguageAudio.Instance.getFreeAudiosource(LanguageAudio.Instance.LevelBG), sound, true);
        }
    }

    public void disableAllCollidersExept(PuzzleItemController piece)
    {
        foreach (var item in pieces)
        {
            item.collider2D.enabled = false;
        }
        // All colliders go off first, then the dragged piece is turned back on, so no other piece
        // can take a touch during the drag.
        piece.collider2D.enabled = true;
    }

    public void enableAllColliders()
    {
        foreach (var it in pieces)
        {
            // Placed pieces stay disabled so they cannot be picked up again.
            if (it.isPlaced == false)
            {
                it.collider2D.enabled = true;
            }
        }
    }

    public void moveBG()
    {
        // The background slides to x = -50 over 7 s, easing in. About 6 s after it starts, the
        // scene switches to Levels, a second before the slide ends; when the slide completes, both
        // characters get "Game Over".
        BG.DOMoveX(-50, 7).SetEase(Ease.InQuad).OnPlay(() => DOVirtual.DelayedCall(6, () =>
                                                                                     {
                                                                                         GameManager.Instance.LayoutTransition(GameManager.Scenes.Levels);
                                                                                     })).
                                                                                OnComplete(() =>
                                                                                               {
                                                                                                   PlaygroundController.Instance.claraController.animator.SetTrigger("Game Over");
                                                                                                   PlaygroundController.Instance.peppaController[GameManager.Instance.getGameType].animator.SetTrigger("Game Over");
                                                                                     });
    }

    public void checkForWin()
    {
        // With 8 pieces, win fires when the eighth placement raises completedPieces to 8.
        if (completedPieces == pieces.Count)
        {
            PlaygroundController.Instance.win();
            
        }
    }

    public void process()
    {
        foreach (PuzzleItemController item in pieces)
        {
            item.process();
        }
        // With no touches on screen, every capture is cleared so no piece keeps following a stale
        // touch position.
        if (Input.touchCount == 0)
        {
            foreach (PuzzleItemController piece in pieces)
            {
                piece.isCaptured = false;
            }
        }
    }
}
