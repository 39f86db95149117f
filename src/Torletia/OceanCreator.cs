/*
 * Builds a flat ocean mesh. createOcean asks createPlaneMesh for a 30 by 30 segment, 30 unit
 * square grid centred on the origin in the XZ plane. Each grid vertex gets a random red value.
 * createOcean then copies the grid vertex by vertex so that each triangle owns three vertices of
 * its own, and it recomputes bounds and normals.
 */
using UnityEngine;

namespace Torletia {
	public class OceanCreator {
		private static Mesh createPlaneMesh(int widthSegments, int lengthSegments, float width, float length) {
			Mesh mesh;

			mesh = new Mesh();
			mesh.name = "OceanMesh";

			// Each row and column has one more vertex than segments. Thirty segments give 31 × 31
			// = 961 vertices and 30·30·6 = 5400 triangle indices.
			int i = widthSegments + 1;
			int j = lengthSegments + 1;
			int k = widthSegments * lengthSegments * 6;
			int vertexCount = i * j;

			Vector3[] vertices = new Vector3[vertexCount];
			Color[] colors = new Color[vertexCount];
			Vector2[] uvs = new Vector2[vertexCount];

			int[] triangles = new int[k];
			int index = 0;
			float uStep = 1f / widthSegments;
			float vStep = 1f / lengthSegments;
			float segmentWidth = width / widthSegments;
			float segmentLength = length / lengthSegments;

			// t steps along z and v along x, so a vertex's index is t·i + v. The triangle loop
			// below depends on that layout.
			for(float t = 0f; t < j; t++) {
				for(float v = 0f; v < i; v++) {
					// The grid is centred: a width of 30 with 30 segments gives x from -15 to 15
					// in steps of 1.
					float x = (v * segmentWidth) - (width / 2f);
					float z = (t * segmentLength) - (length / 2f);
					float y = 0f;

					// Copies of a grid vertex made in createOcean keep this same red value.
					colors[index] = new Color(Random.Range(0f, 1f), 0f, 0f);

					vertices[index] = new Vector3(x, y, z);
					uvs[index++] = new Vector2(v * uStep, t * vStep);
				}
			}

			index = 0;
			for(int z = 0; z < lengthSegments; z++) {
				for(int col = 0; col < widthSegments; col++) {
					// Each cell yields two triangles, and the slot each index goes to sets the
					// winding and so the facing side. For the first cell with i = 31 they are (31,
					// 1, 0) and (32, 1, 31).
					triangles[index + 2] = (z * i) + col;
					triangles[index] = ((z + 1) * i) + col;
					triangles[index + 1] = (z * i) + col + 1;
					triangles[index + 5] = ((z + 1) * i) + col;
					triangles[index + 3] = ((z + 1) * i) + col + 1;
					triangles[index + 4] = (z * i) + col + 1;
					index += 6;
				}
			}


			mesh.vertices = vertices;
			mesh.uv = uvs;
			mesh.colors = colors;
			mesh.triangles = triangles;
			mesh.RecalculateNormals();

			return mesh;
		}

		public static Mesh createOcean() {
			Mesh mesh = OceanCreator.createPlaneMesh(30, 30, 30f, 30f);

			// Give every triangle its own vertices so each face keeps its own normal
			Vector3[] vertices = new Vector3[mesh.triangles.Length];
			Color[] colors = new Color[mesh.triangles.Length];
			// Each array has one entry per triangle index, 5400 for the 30 by 30 grid.
			Vector2[] uvs = new Vector2[vertices.Length];
			Vector3[] normals = new Vector3[vertices.Length];
			int[] triangles = new int[mesh.triangles.Length];

			for(int i = 0; i < mesh.triangles.Length; i++) {

				// Set the vertex position
				vertices[i] = mesh.vertices[mesh.triangles[i]];
				// Set the texture coordinate
				uvs[i] = mesh.uv[mesh.triangles[i]];
				// Set the color
				colors[i] = mesh.colors[mesh.triangles[i]];
				// Set the normals
				normals[i] = mesh.normals[mesh.triangles[i]];

				// Set the index
				triangles[i] = i;
			}

			mesh.vertices = vertices;
			mesh.colors = colors;
			mesh.normals = normals;
			mesh.triangles = triangles;
			mesh.uv = uvs;
			// The second UV channel gets the same coordinates as the first.
			mesh.uv2 = uvs;
				
			mesh.RecalculateBounds();
			// Each vertex now belongs to a single triangle, so recalculating gives it that face's
			// normal and overwrites the normals copied in the loop.
			mesh.RecalculateNormals();

			return mesh;
		}
	}
}
