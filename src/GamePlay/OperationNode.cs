/*
 * Turns FairyGUI drag and click events on a touch surface into move-start, move, move-end and
 * single-tap calls on a listener, with each point converted into baseNode's space. Each drag
 * handler goes through an InputEvent overload, which converts the point and tracks the finger, and
 * then a Vector3 overload, which keeps the last two points and reports the step between them. Both
 * baseNode and listener must be set before any touch arrives, because every handler uses both.
 */
using UnityEngine;
using FairyGUI;

namespace GamePlay
{
    public class OperationNode : FairyGUI.GComponent
    {
        private OperationNodeDelegate _listener;
        private int _invisibleCount;

        public OperationNode() : base()
        {
            this.touchFingerId = 0;
            this.touching = false;

            this.draggable = true;
            this.onDragStart.Add(this.touchBegan);
            this.onDragMove.Add(this.touchMoved);
            this.onDragEnd.Add(this.touchEnded);

            this.onClick.Add(this.singleTap);
        }

        public BaseNode baseNode;

        /// <summary>
        /// Hide counter: the node is visible only while the count is zero or below, so two hides
        /// need two shows. Setting the current value again changes nothing.
        /// </summary>
        public int invisibleCount
        {
            get
            {
                return this._invisibleCount;
            }
            set
            {
                if (this._invisibleCount == value)
                {
                    return;
                }
                this._invisibleCount = value;
                this.visible = this._invisibleCount <= 0;
            }
        }

        /// <summary>
        /// Setting a listener also sets the node's opaque flag, so it catches touches only while a
        /// listener is set.
        /// </summary>
        public OperationNodeDelegate listener
        {
            get
            {
                return this._listener;
            }
            set
            {
                this._listener = value;
                this.opaque = !(this._listener == null);
            }
        }

        /// <summary>
        /// Finger of the current drag; it is reset to 0 when the drag ends.
        /// </summary>
        public int touchFingerId { get; private set; }
        public bool touching { get; private set; }

        /// <summary>
        /// _touchPoint holds the latest point and _startPoint the one before it, so each report
        /// covers one step, not the whole drag.
        /// </summary>
        private Vector3 _startPoint;
        private Vector3 _touchPoint;

        /// <summary>
        /// Position changes made while FairyGUI is updating a drag are dropped, so dragging only
        /// raises events and the node stays where it is.
        /// </summary>
        public override void SetPosition(float xv, float yv, float zv)
        {
            if (FairyGUI.GObject.sUpdateInDragging)
            {
                return;
            }
            base.SetPosition(xv, yv, zv);
        }

        private void flyMoveArriveTarget()
        {
            this._startPoint = this._touchPoint;
        }

        private Vector3 touchLocation(FairyGUI.InputEvent touch)
        {
            return FairyGUIConvert.convertToWorldSpace(this, touch.position);
        }

        private void touchBegan(EventContext context)
        {
            this.touchBegan(context.inputEvent, null);
        }
        private void touchMoved(EventContext context)
        {
            this.touchMoved(context.inputEvent, null);
        }
        private void touchEnded(EventContext context)
        {
            this.touchEnded(context.inputEvent, null);
        }
        private void singleTap(EventContext context)
        {
            this.singleTap(context.inputEvent);
        }

        private void touchBegan(FairyGUI.InputEvent touch, object e)
        {
            var player = Vector3.zero;

            player = this.touchLocation(touch);
            player = this.baseNode.convertToNodeSpace(player);

            this.touchFingerId = touch.touchId;
            this.touching = true;
            this.touchBegan(player);
        }

        private void touchMoved(FairyGUI.InputEvent touch, object e)
        {
            // Moves from any finger other than the one that began the drag are ignored.
            if (this.touchFingerId != touch.touchId)
            {
                return;
            }

            var player = Vector3.zero;

            player = this.touchLocation(touch);
            player = this.baseNode.convertToNodeSpace(player);

            this.touchMoved(player);
        }

        /// <summary>
        /// Unlike touchMoved, this does not check the finger; it reports and clears the state for
        /// whichever finger ends.
        /// </summary>
        private void touchEnded(FairyGUI.InputEvent touch, object e)
        {
            var player = Vector3.zero;

            player = this.touchLocation(touch);
            player = this.baseNode.convertToNodeSpace(player);

            this.touchEnded(player);

            this.touchFingerId = 0;
            this.touching = false;
        }

        private void touchCancelled(FairyGUI.InputEvent touch, object e)
        {
            var player = Vector3.zero;

            player = this.touchLocation(touch);
            player = this.baseNode.convertToNodeSpace(player);

            this.touchCancelled(player);

            this.touchFingerId = 0;
            this.touching = false;
        }

        /// <summary>
        /// The first report always carries a zero vector, because both points are set to the same
        /// value.
        /// </summary>
        private void touchBegan(Vector3 nodePoint)
        {
            this._startPoint = nodePoint;
            this._touchPoint = nodePoint;

            var vector = this._touchPoint - this._startPoint;

            this.listener.operationMoveStart(this._startPoint, vector);
        }
        /// <summary>
        /// Example: a drag that begins at (10,10) and moves to (15,12) reports (5,2) from (10,10);
        /// a next move to (18,12) reports (3,0) from (15,12).
        /// </summary>
        private void touchMoved(Vector3 nodePoint)
        {
            this._startPoint = this._touchPoint;
            this._touchPoint = nodePoint;

            var vector = this._touchPoint - this._startPoint;

            this.listener.operationMove(this._startPoint, vector);
        }

        /// <summary>
        /// Reports the last step as a normal move before operationMoveEnd, then zeroes both points
        /// for the next drag.
        /// </summary>
        private void touchEnded(Vector3 nodePoint)
        {
            this._startPoint = this._touchPoint;
            this._touchPoint = nodePoint;

            var vector =
                this._touchPoint - this._startPoint;

            this.listener.operationMove(this._startPoint, vector);
            this.listener.operationMoveEnd();

            this._touchPoint = Vector3.zero;
            this._startPoint = Vector3.zero;
        }

        private void touchCancelled(Vector3 nodePoint)
        {
            this.listener.operationMoveEnd();

            this._touchPoint = Vector3.zero;
            this._startPoint = Vector3.zero;
        }

        /// <summary>
        /// The tap point goes into baseNode's space and back out through baseNode's own world
        /// conversion, and the listener gets that world point.
        /// </summary>
        private void singleTap(FairyGUI.InputEvent touch)
        {
            var player = this.touchLocation(touch);
            player = this.baseNode.convertToNodeSpace(player);
            var world = this.baseNode.convertToWorldSpace(player);
            this.listener.operationSingleTap(world);
        }
    } // OperationNode
} // GamePlay
