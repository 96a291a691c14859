/*
 * Makes this object follow a referenced bone's world position and rotation each late update. It
 * also exposes that bone's color at full opacity. The bone component is cached and looked up again
 * when the cache is gone or no longer matches the serialized transform.
 */
using UnityEngine;

namespace Anima2D
{
	public class Control : MonoBehaviour     
	{
		[SerializeField] Transform m_BoneTransform = null;

		Bone2D m_CachedBone = null;

        public Color color
		{
			get
			{
				// With no bone this falls back to white. Otherwise the bone's color is returned
				// with alpha forced to 1.
				if(this.m_CachedBone)
				{
					Color color = this.m_CachedBone.color;
					color.a = 1f;
					return color;
				}
			    return Color.white;
			}
		}

		public Bone2D bone
		{
			get
			{
				// has the cached bone has been destroyed ?
				if(this.m_CachedBone && this.m_BoneTransform != this.m_CachedBone.transform)
				{
					this.m_CachedBone = null;
				}

				// Unity's bool test treats a destroyed component as false. A destroyed or cleared
				// cache is therefore refilled here from the current transform.
				if(!this.m_CachedBone && this.m_BoneTransform)
				{
					this.m_CachedBone = this.m_BoneTransform.GetComponent<Bone2D>();
				}

				return this.m_CachedBone;
			}
			set
			{
				// Only the transform is stored. The cached bone is replaced lazily on the next
				// read of the getter.
				this.m_BoneTransform = value.transform;
			}
		}

		void Start()
		{
		}

		/// <summary>
		/// LateUpdate runs after every Update in the frame, so the bone's final pose for the frame
		/// is copied.
		/// </summary>
		void LateUpdate()
		{
			if(bone)
			{
				transform.position = bone.transform.position;
				transform.rotation = bone.transform.rotation;
			}
		}
	}
}
