/*
 * Tests points against every Collider2D found under this object when it wakes. It also pulls world
 * positions that fall inside one of those colliders out to the bounds of that collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaUIColliders : MonoBehaviour
{
    private List<Collider2D> _colliders = new List<Collider2D>();
    
    public bool CheckAreaOnInclude(Vector2 checkingPoint)
    {
       foreach (var collider2D in _colliders)
       {
            if(collider2D.OverlapPoint(checkingPoint))
                return true;
       }

       return false;
    }
    
    /// <summary>
    /// Projects the world point to screen space and tests it against each collider. On the first
    /// hit it returns the point on that collider's bounds nearest the screen centre, converted back
    /// to world space. If nothing is hit, it returns the input point unchanged.
    /// </summary>
    public Vector2 GetNearPointFromBound(Vector3 objectPoint)
    {
      Vector3 nearPointFromBound = Vector3.zero;
      Vector3 screenPoint = Camera.main.WorldToScreenPoint(objectPoint);
      screenPoint.z = 0;
      
      foreach (var collider2D in _colliders)
      {
          if (collider2D.OverlapPoint(screenPoint))
          {
              nearPointFromBound = collider2D.bounds.ClosestPoint(new Vector2(Screen.width / 2, Screen.height / 2));
              return Camera.main.ScreenToWorldPoint(nearPointFromBound);
          }
      }

      return objectPoint;
    }

    public bool CheckAreaOnExclude(Vector2 checkingPoint)
    {
        return  !CheckAreaOnInclude(checkingPoint);
    }

    private void Awake()
    {
        // Collected once, so colliders added under this object later are never tested.
        _colliders.AddRange(GetComponentsInChildren<Collider2D>());
    }
}
