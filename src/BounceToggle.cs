/*
 * A two-state switch that slides a thumb between its left and right targets on each click. It then
 * plays a three-step bounce that shrinks around the new spot and settles there. Each step starts
 * the next through a one-shot onFinished handler, and bounceTimes counts the steps.
 */
using UnityEngine;

public class BounceToggle : MonoBehaviour {
  public GameObject thumb;
  public enum Direction {
    LEFT,
    RIGHT,
  };

  public Direction curDir = Direction.LEFT;

  public float bounceIntensive;

  public Vector3 leftTarget;

  public Vector3 rightTarget;

  public UILabel lbl;

  Vector3 target;

  public EventDelegate onValueChange;

  /// <summary>
  /// The setter only moves the thumb toward on, snapping it with a zero-length tween. Setting false
  /// changes only the label.
  /// </summary>
  public bool Value {
    set {
      if (value && curDir == Direction.LEFT) {
        TweenPosition.Begin(thumb, 0, rightTarget);
        curDir = Direction.RIGHT;
      }

      if (value) {
        lbl.text = "ON";
      } else {
        lbl.text = "OFF";
      }
    }

    get {
      return curDir == Direction.RIGHT;
    }
  }

  void OnClick() {
    if (curDir == Direction.LEFT) {
     curDir = Direction.RIGHT;
      target = rightTarget;
    } else {
      curDir = Direction.LEFT;
      target = leftTarget;
    }
    // Runs after curDir has flipped, so a listener reading Value sees the new state.
    onValueChange.Execute();
    bounceTimes = 0;
    TweenPosition tween = TweenPosition.Begin(thumb, 0.1f, target);
    // One shot each: the thumb's tween is shared, and a kept Bounce would bounce it for good.
    EventDelegate.Add(tween.onFinished, Bounce, true);
     if (Value) {
        lbl.text = "ON";
      } else {
        lbl.text = "OFF";
      }
  }

  int bounceTimes;

  public void Bounce() {
    // Each overshoot and tween is shorter than the last. With bounceIntensive 9 and dir -1, the
    // steps sit at target.x -9, -4 (CeilToInt of -4.5) and -3, over 0.06, 0.05 and 0.04 seconds.
    int dir = curDir == Direction.LEFT ? 1 : -1;
    Vector3 bouncePos = Vector3.zero;
    if (bounceTimes == 0) {
      bouncePos = new Vector3(target.x + dir * bounceIntensive, target.y, target.z);
    } else if (bounceTimes == 1) {
      bouncePos = new Vector3(target.x + (Mathf.CeilToInt(dir * (bounceIntensive / 2))), target.y, target.z);
    } else if (bounceTimes == 2) {
      bouncePos = new Vector3(target.x + Mathf.CeilToInt(dir * (bounceIntensive / 3)), target.y, target.z);
    }

    TweenPosition bounceTween = TweenPosition.Begin(thumb, 0.06f - bounceTimes * 0.01f, bouncePos);
    if (bounceTimes < 2) {
      EventDelegate.Add(bounceTween.onFinished, Bounce, true);
      ++bounceTimes;
    } else {
      EventDelegate.Add(bounceTween.onFinished, ReturnTarget, true);
    }
  }


  public void ReturnTarget() {
    TweenPosition.Begin(thumb, 0.06f, target);
  }
}
