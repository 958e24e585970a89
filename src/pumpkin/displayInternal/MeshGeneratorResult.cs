/*
 * Plain data holder pairing a generated Unity mesh with its previous mesh, materials and update
 * state.
 */
using UnityEngine;
namespace pumpkin.displayInternal {
        public class MeshGeneratorResult {
                public Mesh mesh;
                public Mesh lastMesh;
                public Material[] materials;
                public bool meshUpdated = false;
                public int dirtyCnt = 1;
        }
}
