/*
 * Record of one contact between two UnscaledPhysicsObjects. It stores the point, the normal, the
 * relative velocity at creation (other minus this) and the unscaled time the contact began, so
 * collisionTime grows while the contact lasts. Equality and hash depend only on the ordered pair
 * of objects, so two records for the same pair compare equal whatever their point or normal.
 */
using UnityEngine;

namespace AlbeTix.CrossPromotion
{
    public class UnscaledCollision
    {
        public readonly Vector3 point;

        public readonly Vector3 normal;

        public readonly UnscaledPhysicsObject otherObject;

        public readonly UnscaledPhysicsObject thisObject;

        public readonly Vector3 relativeVelocity;

        float initialCollitionTime;

        public UnscaledCollision(Vector3 point, Vector3 normal, UnscaledPhysicsObject otherObject, UnscaledPhysicsObject thisObject)
        {
            this.point = point;
            this.normal = normal;
            this.otherObject = otherObject;
            this.thisObject = thisObject;

            // A snapshot: later velocity changes of either object do not update it.
            relativeVelocity = otherObject.velocity - thisObject.velocity;
            initialCollitionTime = Time.unscaledTime;
        }

        public float collisionTime
        {
            get
            {
                return Time.unscaledTime - initialCollitionTime;
            }
        }

        public override int GetHashCode()
        {
            // Different multipliers for the two objects make A-with-B and B-with-A hash
            // differently, matching Equals, which also treats the pair as ordered.
            return otherObject.GetHashCode() * 37 + thisObject.GetHashCode() * 31;
        }

        public bool Equals(UnscaledCollision otherCollision)
        {
            if (otherCollision == null)
                return false;

            return otherCollision.otherObject.Equals(otherObject) && otherCollision.thisObject.Equals(thisObject);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            UnscaledCollision otherUnscaledCollision = obj as UnscaledCollision;
            if (otherUnscaledCollision == null)
                return false;
            else
                return Equals(otherUnscaledCollision);
        }
    }
}
