/*
 * Records one contact between a unit and another collider. The other unit comes from the UnitNode
 * on that collider's GameObject. The contact point is the average of the reported contact points,
 * and the collider's name comes from the other unit's colliderTable.
 */
using UnityEngine;

namespace GamePlay
{
	public class Contact
	{
		public Vector3 contactPoint;
		
		public string otherColliderName;
		
        public Unit ownUnit { get; private set; }
		
        public Unit otherUnit { get; private set; }
		
        public Collider2D otherCollider { get; private set; }
		
        /// <summary>
        /// Trigger path: it borrows a pooled ContactPoint2D array, copies only the count entries
        /// GetContacts filled, then returns the array. The other GameObject must carry a UnitNode,
        /// or reading .unit throws.
        /// </summary>
        public Contact(Unit ownObject, Collider2D other)
        {
            this.ownUnit = ownObject;
            this.otherUnit = other.gameObject.GetComponent<UnitNode>().unit;
            this.otherCollider = other;
            var contacts = SingletonData<DataUtils>.Instance.popContactPoint2D();
            var count = other.GetContacts(contacts);
            var used = new ContactPoint2D[count];
            System.Array.Copy(contacts, used, count);
            updateContactPoint(used);
            SingletonData<DataUtils>.Instance.pushContactPoint2D(contacts, true);
            updateOtherColliderName();
        }

        public Contact(Unit ownObject, Collision2D coll)
        {
            this.ownUnit = ownObject;
            this.otherUnit = coll.gameObject.GetComponent<UnitNode>().unit;
            this.otherCollider = coll.collider;
            updateContactPoint(coll.contacts);
            updateOtherColliderName();
        }

        public void setEnabled(bool enabled)
        {
            // Enabled means a solid collider; disabled turns it into a trigger that other bodies
            // pass through.
            otherCollider.isTrigger = !enabled;
        }

        private void updateContactPoint(ContactPoint2D[] contacts)
        {
            if (contacts == null || contacts.Length == 0)
            {
                this.contactPoint = Vector3.zero;
                return;
            }
            var x = 0f;
            var y = 0f;
            foreach (var contact in contacts)
            {
                Vector2 p = contact.point;
                x += p.x;
                y += p.y;
            }
            // The mean of all the points. Example: (0,0) and (2,4) give (1,2); with no points it
            // stays zero.
            this.contactPoint = new Vector3(x, y) / contacts.Length;
        }

        private void updateOtherColliderName()
        {
            // The name is looked up in the other unit's table, keyed by the collider instance.
            otherUnit.colliderTable.TryGetValue(this.otherCollider, out otherColliderName);
        }
    }
}
