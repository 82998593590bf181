/*
 * A queued player action. It records a method name to call on a target unit, an optional argument,
 * and how long it has waited. The target is held through a WeakReference, so a queued command does
 * not keep the unit alive. invokeCommand does nothing once the target is gone.
 */
using UnityEngine;

namespace GamePlay
{
    public class OperationCommand
    {
        private System.WeakReference _wrTarget;
        public float elapsed;        
        public OperationType type;        
        public Unit target
        {
            get
            {
                return _wrTarget == null ? null : (Unit)_wrTarget.Target;
            }
            set
            {
                _wrTarget = value == null ? null : new System.WeakReference(value);
            }
        }        
        public string selector;        
        public object userInfo;
        public bool deleteLater;
        public OperationCommand()
        { }

        public void update(float dt)
        {
            this.elapsed += dt;
        }
        
        public void invokeCommand()
        {
            if (target == null)
            {
                return;
            }

            // userInfo, when present, is passed as the single argument; otherwise the method is
            // called with no arguments.
            if (userInfo != null)
                target.invokeMethod(selector, new object[] { userInfo });
            else
                target.invokeMethod(selector, null);
        }
    }
}
