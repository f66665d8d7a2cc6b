/*
 * A trigger zone that only acts in LevelMap_Mode2 levels. It adds up the scaled mass of each block
 * type that enters and turns that into a share of the type's total mass from the level map. It
 * reports the share to selectedLevelMap and deactivates the block shortly after. Clean resets the
 * totals.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collector : MonoBehaviour, ICleanable {
    public LevelMap selectedLevelMap;

    public Dictionary<BlockType, float> totalMass;

    void Start()
    {
        totalMass = new Dictionary<BlockType, float>();
    }

	void OnTriggerEnter2D (Collider2D collision) {
        if (selectedLevelMap.GetType().Equals(typeof(LevelMap_Mode2)) && collision.CompareTag("Block"))
        {
            Block block = collision.GetComponent<Block>();
            float mass = block.rigidbody.mass * 100;
            if (!totalMass.ContainsKey(block.type))
                totalMass.Add(block.type, mass);
            else
                totalMass[block.type] += mass;
            var levelMap = GameController.Instance.levelGenerator.selectedLevelMap;
            var percent = totalMass[block.type] / (levelMap.totalMass[block.type]);
            // A value within 0.001 of 100 is set to exactly 100, so floating-point drift still
            // reports a full share.
            if (100 - percent <= 0.001f)
                percent = 100;

            selectedLevelMap.OnBlockDetroyed(block, percent);

            block.DelayDeactive();
        }
    }

    public void Clean()
    {
        if(totalMass!=null)
            totalMass.Clear();
    }
}
