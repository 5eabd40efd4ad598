// A plain stand-in for the Unity engine: the Transform hierarchy and RectTransform.
namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// Read-only in this stub, unlike Unity, where parent can also be assigned; here only
        /// SetParent changes it.
        /// </summary>
        public Transform parent { get { return gameObject.parent?.transform; } }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public int childCount { get { return gameObject.children.Count; } }
        public Transform GetChild(int index) { return gameObject.children[index].transform; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        Vector3 TransformPoint(Vector3 p)
        {
            p = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parent == null ? p : parent.TransformPoint(p);
        }

        Vector3 InverseTransformPoint(Vector3 p)
        {
            p = Quaternion.Inverse(localRotation) * ((parent == null ? p : parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>
        /// Keeps the world position, rotation and scale.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position, s = lossyScale;
            Quaternion r = rotation;
            gameObject.parent?.children.Remove(gameObject);
            gameObject.parent = newParent?.gameObject;
            newParent?.gameObject.children.Add(gameObject);
            position = p;
            rotation = r;
            localScale = newParent == null ? s : new Vector3(s.x / newParent.lossyScale.x, s.y / newParent.lossyScale.y, s.z / newParent.lossyScale.z);
        }

        /// <summary>
        /// Along the object's own axes.
        /// </summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }

        public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;

        /// <summary>
        /// Always centred on sizeDelta in this stub, as if the pivot were the middle and the
        /// anchors a single point; Unity's rect also follows the pivot and stretched anchors.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
    }
}
