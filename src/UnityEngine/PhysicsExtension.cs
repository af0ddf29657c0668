/*
 * Casts a grid of rays whose directions fan out from a base direction, offset along the given
 * transform's local x per column and local y per row. FrustrumCast stops at the first hit, while
 * FrustrumCastAll collects every hit.
 */
using UnityEngine;

namespace UnityEngine {
	internal static class PhysicsExtension {


		public static bool FrustrumCast(Transform trans, Vector3 origin, Vector3 direction, int collumns, float collumnOffset, int rows, float rowOffset, out RaycastHit hit, float maxDistance, LayerMask layers, bool debug = false) {
			float CollumnOffsetStep =  collumnOffset / collumns;
			// Example: 3 columns over 0.3 give a step of 0.1 and a start of -0.1, so the offsets
			// are -0.1, 0 and 0.1; collumns / 2 is integer division.
			float CollumnOffsetStart = -CollumnOffsetStep * (collumns / 2);

			float RowOffsetStep = rowOffset / rows;
			float RowOffsetStart = -RowOffsetStep * (rows / 2);

			hit = new RaycastHit ();
			// Rays run column by column with the rows inside, so the first hit in that order wins.
			for (int c = 0; c < collumns; c++) {
				for (int r = 0; r < rows; r++) {
					// The offset is added in trans's local space and turned back into world space.
					Vector3 dir = trans.TransformDirection(trans.InverseTransformDirection(direction) + new Vector3(CollumnOffsetStart, RowOffsetStart));
					bool hitted =  Physics.Raycast(origin, dir, out hit, maxDistance, layers);
					if (hitted) {
						return true;
					}

					RowOffsetStart += RowOffsetStep;
				}
				RowOffsetStart = -RowOffsetStep * (rows / 2);
				CollumnOffsetStart += CollumnOffsetStep;
			}
			return false;
		}

		public static void FrustrumCastAll(Transform trans, Vector3 origin, Vector3 direction, int collumns, float collumnOffset, int rows, float rowOffset, out RaycastHit[] hits, float maxDistance, LayerMask layers, bool debug = false) {
			// Stays null when no ray hits.
			hits = null;
			float CollumnOffsetStep =  collumnOffset / collumns;
			float CollumnOffsetStart = -CollumnOffsetStep * (collumns / 2);

			float RowOffsetStep = rowOffset / rows;
			float RowOffsetStart = -RowOffsetStep * (rows / 2);

			for (int c = 0; c < collumns; c++) {
				for (int r = 0; r < rows; r++) {
					Vector3 dir = trans.TransformDirection(trans.InverseTransformDirection(direction) + new Vector3(CollumnOffsetStart, RowOffsetStart));
					RaycastHit hit;
					bool hitted =  Physics.Raycast(origin, dir, out hit, maxDistance, layers);
					if (hitted) {
						hits = ArrayExtension.AddToArray<RaycastHit>(hits, hit);
					}

					RowOffsetStart += RowOffsetStep;
				}
				RowOffsetStart = -RowOffsetStep * (rows / 2);
				CollumnOffsetStart += CollumnOffsetStep;
			}
		}

	}
}
