/*
 * Places an arrow marker: enabling the children shows it, and the root is moved to the chosen
 * pose. Push and Pop keep a stack of transforms, and after each one the arrow moves to the newest
 * transform left or hides when none remain. The Dispatcher overloads let signals hide the arrow or
 * move it to the sender's pose.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowFX : ReloadableMonoBehaviour
{
  private Transform mRoot;
  private static ArrowFX cInst;

  private List<Transform> mStack = new List<Transform>();

  public void Hide(Dispatcher sender)
  {
    Hide();
  }

  public void MoveTo(Dispatcher sender)
  {
    SetLocation(sender.gameObject.transform.position, sender.gameObject.transform.rotation);
  }

  // Use this for initialization
  void Start()
  {
    mRoot = transform.root;
  }

  void OnEnable()
  {
    cInst = this;
  }

  void OnDisable()
  {
    cInst = null;
  }

  public void Hide()
  {
    foreach (Transform child in transform)
    {
      child.gameObject.SetActive(false);
    }
  }

  public void SetLocation(Vector3 p, Quaternion q)
  {
    foreach (Transform child in transform)
    {
      child.gameObject.SetActive(true);
    }
    mRoot.localPosition = p;
    mRoot.localRotation = q;
  }

  public void Push(Transform node)
  {
    mStack.Add(node);
    Refresh();
  }

  public void Pop(Transform node)
  {
    // Remove drops only the first match, so a node pushed twice needs two Pops before it leaves
    // the stack.
    mStack.Remove(node);
    Refresh();
  }

  void Refresh()
  {
    if (mStack.Count == 0)
    {
      Hide();
    }
    else
    {
      SetLocation(mStack[mStack.Count - 1].position, mStack[mStack.Count - 1].rotation);
    }
  }
}
