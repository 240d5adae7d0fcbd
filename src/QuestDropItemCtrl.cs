/*
 * Component whose only method, Set, has an empty body and changes nothing.
 */
using UnityEngine;

public class QuestDropItemCtrl : MonoBehaviour
{
  public void Set()
  {
  }
}
