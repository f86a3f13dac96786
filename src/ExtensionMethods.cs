/*
 * Extension shortcuts that the game's managers call instead of reaching into Transform, Image and
 * Animator themselves. The instant ones read or write the world position, local scale, rotation,
 * sprite, alpha or pointer flags. A drag uses them in a fixed order: GetPosition stores the start
 * point, getMousePosition follows the pointer, getDistance tests the drop, and resetObjPos returns
 * the object. The timed ones build an iTween.Hash table and hand it to iTween, with callbacks
 * added to the same table. Most Image-based calls assume an Image is present; only EnableDrag
 * checks for null.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shortcuts on GameObject for the UI objects of the game: position, scale, sprite, alpha, pointer
/// input, and the moves, scales and fades that run over time through iTween.
/// </summary>
public static class ExtensionMethods
{
    public static void Active(this GameObject[] objs, bool mode)
    {
        // A null entry throws partway through, leaving the earlier objects already set.
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].SetActive(mode);
        }
    }

    // Whether the object takes pointer input, so it can be clicked or dragged.
    public static void EnableDrag(this GameObject obj, bool mode)
    {
        Image img = obj.GetComponent<Image>();
        if (img != null)
        {
            img.raycastTarget = mode;
        }
    }

    public static void EnableDrag(this GameObject[] objs, bool mode)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].EnableDrag(mode);
        }
    }

    /// <summary>
    /// Returns the world position, which resetObjPos can later restore.
    /// </summary>
    public static Vector3 GetPosition(this GameObject obj)
    {
        return obj.transform.position;
    }

    public static void SetPosition(this GameObject obj, GameObject target)
    {
        // Copies the world position, so differing parents do not matter.
        obj.transform.position = target.transform.position;
    }

    public static void SetPosition(this GameObject obj, float x, float y, float z)
    {
        obj.transform.position = new Vector3(x, y, z);
    }

    public static Vector3 GetScale(this GameObject obj)
    {
        return obj.transform.localScale;
    }

    public static void SetScale(this GameObject obj, float x, float y, float z)
    {
        obj.transform.localScale = new Vector3(x, y, z);
    }

    public static void SetRotation(this GameObject obj, float x, float y, float z)
    {
        // Euler angles in degrees, set as an absolute world rotation.
        obj.transform.rotation = Quaternion.Euler(x, y, z);
    }

    public static Sprite GetSprite(this GameObject obj)
    {
        return obj.GetComponent<Image>().sprite;
    }

    // With resize the object takes the sprite's size, as CommonManager.SetSprite sizes it.
    public static GameObject SetSprite(this GameObject obj, Sprite spr, float ratio = 100f, bool resize = false)
    {
        if (resize)
        {
            return CommonManager.SetSprite(obj, spr, ratio);
        }
        // Without resize, only the sprite changes; the object's size stays and ratio is ignored.
        obj.GetComponent<Image>().sprite = spr;
        return obj;
    }

    public static float getAlpha(this GameObject obj)
    {
        return obj.GetComponent<Image>().color.a;
    }

    public static void setAlpha(this GameObject obj, float a)
    {
        Image img = obj.GetComponent<Image>();
        // Color is a struct, so it is copied, changed and assigned back; assigning img.color.a
        // directly would not compile.
        Color c = img.color;
        c.a = a;
        img.color = c;
    }

    // Shows or hides the image while the object stays active.
    public static void VisibleObj(this GameObject obj, bool mode)
    {
        obj.GetComponent<Image>().enabled = mode;
    }

    public static void getMousePosition(this GameObject obj)
    {
        // The z of 100 is the depth passed to ScreenToWorldPoint, so the object lands on the world
        // point under the pointer.
        obj.transform.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100f));
    }

    public static float getDistance(this GameObject obj, GameObject target)
    {
        // Converting to Vector2 drops z: (0,0,5) and (3,4,0) are 5 apart, which the dress-up code
        // compares with HitValue.
        return Vector2.Distance(obj.transform.position, target.transform.position);
    }

    public static void resetObjPos(this GameObject obj, Vector3 pos, bool isAnim)
    {
        // With isAnim the object glides back over half a second; without it, it jumps at once.
        if (isAnim)
        {
            iTween.MoveTo(obj, iTween.Hash("position", pos, "time", 0.5f));
        }
        else
        {
            obj.transform.position = pos;
        }
    }

    public static void SetPositionAndVisible(this GameObject obj, GameObject target, bool mode)
    {
        // The object is moved before it is activated, so it appears at the target's spot.
        obj.SetPosition(target);
        obj.SetActive(mode);
    }

    // Moves from from's position to to's, then sends method to target, with argument when given.
    public static void moveTo(this GameObject obj, GameObject from, GameObject to, float time, GameObject target = null, string method = null, object argument = null)
    {
        obj.moveToEffect(from, to, iTween.EaseType.linear, time, target, method, argument);
    }

    public static void moveToEffect(this GameObject obj, GameObject from, GameObject to, iTween.EaseType easeType, float time, GameObject target = null, string method = null, object argument = null)
    {
        // Snapping to from first means the tween starts there, wherever the object was.
        obj.SetPosition(from);
        System.Collections.Hashtable args = iTween.Hash("position", to.transform.position, "time", time, "easetype", easeType);
        // Completion callbacks are added only when a target is given; otherwise the move just
        // ends.
        if (target != null)
        {
            args["oncomplete"] = method;
            args["oncompletetarget"] = target;
            args["oncompleteparams"] = argument;
        }
        iTween.MoveTo(obj, args);
    }

    public static void scaleTo(this GameObject obj, float x, float y, float z, float time)
    {
        iTween.ScaleTo(obj, iTween.Hash("scale", new Vector3(x, y, z), "time", time));
    }

    public static void FadeTo(this GameObject obj, float from, float to, float time)
    {
        // iTween passes each value between from and to to setAlpha through onupdate.
        iTween.ValueTo(obj, iTween.Hash("from", from, "to", to, "time", time, "onupdate", (Action<float>)obj.setAlpha));
    }

    // Shows the object and scales it from from to to; one that shrinks to 0 ends hidden.
    public static void popUp(this GameObject obj, float from, float to, float time = 0.5f)
    {
        obj.SetActive(true);
        obj.SetScale(from, from, from);
        System.Collections.Hashtable args = iTween.Hash("scale", new Vector3(to, to, to), "time", time);
        // Only an exact 0 hides the object when the tween ends; any other target leaves it shown.
        if (to == 0)
        {
            args["oncomplete"] = (Action)(() => obj.SetActive(false));
        }
        iTween.ScaleTo(obj, args);
    }

    // The hint hand, shown moving from from to to over and over until HideHand.
    public static void arrowhandAnim(this GameObject hand, GameObject from, GameObject to, float time)
    {
        hand.SetActive(true);
        hand.SetPosition(from);
        // With loop, each pass restarts at to's start point and repeats until iTween.Stop.
        iTween.MoveTo(hand, iTween.Hash("position", to.transform.position, "time", time, "looptype", "loop"));
    }

    public static void HideHand(this GameObject hand)
    {
        // The looping tween is stopped before the hand is deactivated.
        iTween.Stop(hand);
        hand.SetActive(false);
    }

    public static void EnableAnimation(this GameObject obj, bool mode)
    {
        // Needs an Animator on the object; disabling it freezes the current pose.
        obj.GetComponent<Animator>().enabled = mode;
    }
}
