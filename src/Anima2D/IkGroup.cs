/*
 * Each late update, solves a stored list of IK components one after another in list order,
 * disabling each one just before calling its UpdateIK.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
	public class IkGroup : MonoBehaviour
	{
		[SerializeField, HideInInspector] List<Ik2D> m_IkComponents = new List<Ik2D>();

		public void UpdateGroup()
		{
			for(int i = 0;i < m_IkComponents.Count;++i)
			{
				Ik2D ik = m_IkComponents[i];

				// Null or destroyed entries are skipped.
				if(ik)
				{
                    ik.enabled = false;
 					ik.UpdateIK();
				}
			}
		}

		void LateUpdate()
		{
			UpdateGroup();
		}
	}
}
