/*
 * Has no behaviour: Start and Update are empty.
 */
using UnityEngine;

public class ExpShop : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }
}
