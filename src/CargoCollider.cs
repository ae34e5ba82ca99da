using UnityEngine;

using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

public class CargoCollider : MonoBehaviour
{
    /// <summary>
    /// In log levels each Cargo-tagged object entering the truck bed counts as a loaded log.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Cargo" && GameMaster.instance.loadLogs)
        {
            GameMaster.instance.AddLog();
        }
    }

    /// <summary>
    /// Cargo leaving this trigger counts as lost in career levels; while logs are being loaded it
    /// uncounts a log.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cargo")
        {
            if (GameMaster.instance.loadLogs)
            {
                GameMaster.instance.RemoveLog();
                return;
            }

            if (DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE)
            {
                GameMaster.instance.CargoLost();
            }

        }
    }
}
