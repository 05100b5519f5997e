/*
 * Builds chips and chip stacks. Init loads the chip prefab and registers it with the pool manager.
 * It also stores each chip type's shared mesh in ChipMeshDic, taken from a model named J plus the
 * type. CreateChip spawns from that pool, so Init must run first. Each CreateChip overload resets
 * a spawned chip's type, size, visibility and owner, and CreateStack wraps
 * ChipStack.CreatChipStack.
 */
using UnityEngine;
using System.Collections.Generic;
using Tools;

namespace Zalnevel
{
    public class ChipStore : HNBehaviourSingleton<ChipStore>
    {
        /// <summary>
        /// Set by Init; CreateChip spawns this prefab's transform from the pool.
        /// </summary>
        GameObject ChipPrefab;

        /// <summary>
        /// Filled by Init with one shared mesh per type in ZalnevelUtils.ChipTypes; a repeated type
        /// overwrites its entry.
        /// </summary>
        public Dictionary<ChipType, Mesh> ChipMeshDic = new Dictionary<ChipType, Mesh>();

        /// <summary>
        /// Character size given to every created chip's label.
        /// </summary>
        public float characterSize = 0.04f;

        public void Init()
        {
            ChipPrefab = HNSingleton<ResourceCacheManager>.Instance.GetGameObject("Chip", 0);

            // Chip mode prefabs
            Transform lable = ChipPrefab.transform.FindChild("Model/Value");
            TextMesh tm = lable.GetComponent<TextMesh>();

            foreach (ChipType type in ZalnevelUtils.ChipTypes)
            {
                // The model name is J followed by the type's enum name, and the mesh is read from
                // the model's first child.
                string modelPath = string.Format("J{0}", type);
                GameObject model = HNSingleton<ResourceCacheManager>.Instance.GetGameObject(modelPath, 0);
                Transform modelMesh = model.transform.GetChild(0);
                MeshFilter mf = modelMesh.GetComponent<MeshFilter>();
                ChipMeshDic[type] = mf.sharedMesh;
            }

            // Registers the chip prefab so that Spawn in CreateChip can hand out instances.
            PathologicalGames.PrefabPool pool = new PathologicalGames.PrefabPool();
            pool.prefabGO = ChipPrefab;
            pool.prefab = ChipPrefab.transform;

            HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().CreatePrefabPool(pool);
        }

        Material LoadMat(string name)
        {
            Material m = HNSingleton<ResourceCacheManager>.Instance.GetMaterial(name, 0);
            return m;
        }

        /// <summary>
        /// Create Chip instance from pool
        /// </summary>
        /// <returns>The chip.</returns>
        public Chip CreateChip(ChipType _ChipType, bool _Small = false)
        {
            Transform _Transform = HNBehaviourSingleton<HNGamePoolManager>.Instance.GetPool().Spawn(ChipPrefab.transform);
            UGUITools.ResetTransform(_Transform);
            // A pooled instance without a Chip component gets one added.
            Chip chip = _Transform.GetComponent<Chip>();
            if (chip == null)
            {
                chip = _Transform.gameObject.AddComponent<Chip>();
            }

            chip.Type = _ChipType;
            chip.Small = _Small;
            chip.Invisible = false;
            // Owner is cleared here and set only by the owner overloads below.
            chip.Owner = null;
            chip.Enable(true);
            chip.Lable.characterSize = characterSize;
            return chip;
        }

        /// <summary>
        /// Create the chip.
        /// </summary>
        /// <returns>The chip.</returns>
        /// <param name="Owner">Owner.</param>
        /// <param name="_ChipType">Chip type.</param>
        /// <param name="_Small">If set to <c>true</c> _small.</param>
        public Chip CreateChip(PlayerRoulette Owner, ChipType _ChipType, bool _Small = false)
        {
            Chip chip = CreateChip(_ChipType, _Small);
            chip.Owner = Owner;
            return chip;
        }

        /// <summary>
        /// Creates the chip by by seat number.
        /// </summary>
        /// <returns>The chip of a specif seat number.</returns>
        /// <param name="ViewSeat">View seat.</param>
        /// <param name="_ChipType">Chip type.</param>
        /// <param name="_Small">If set to <c>true</c> _small.</param>
        public Chip CreateChip(int ViewSeat, ChipType _ChipType, bool _Small = false)
        {
            // Looks up the player for the seat through Roulette and delegates to the owner
            // overload.
            PlayerRoulette owner = Roulette.Instance.GetPlayer(ViewSeat);
            return CreateChip(owner, _ChipType, _Small);
        }

        /// <summary>
        /// Creates a stack at the given position.
        /// </summary>
        /// <returns>The stack.</returns>
        /// <param name="position">Position.</param>
        public ChipStack CreateStack(Vector3 position)
        {
            ChipStack cs = ChipStack.CreatChipStack();
            // The stack is created without a parent and placed in world space.
            cs.transform.position = position;
            return cs;
        }

        public ChipStack CreateStack(Transform parent)
        {
            ChipStack cs = ChipStack.CreatChipStack(parent);
            return cs;
        }

        Vector3 DefaultAngle()
        {
            // x is fixed at -90, and z is a random integer from -90 to 89, because the integer
            // Random.Range excludes its maximum.
            return new Vector3(-90, 0, Random.Range(-90, 90));
        }
    }
}
