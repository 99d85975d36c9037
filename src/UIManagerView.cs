/*
 * Hides or shows every direct child that has a HidingView component, and skips the other children.
 * Enumerating a Transform yields only immediate children, so deeper descendants are not reached.
 */
using UnityEngine;

namespace ObroMex
{
    public class UIManagerView : View
    {
        public void HideUI()
        {
            foreach ( Transform childTransform in transform )
            {
                HidingView hidingView = childTransform.GetComponent<HidingView>();
                
                if ( hidingView == null )
                    continue;
                
                hidingView.Hide();
            }
        }
        
        public void ShowUI()
        {
            foreach ( Transform childTransform in transform )
            {
                HidingView hidingView = childTransform.GetComponent<HidingView>();
                
                if ( hidingView == null )
                    continue;
                
                hidingView.Show();
            }
        }
    }
}
