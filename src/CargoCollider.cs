using UnityEngine;

using Assets.Source.DataControl.GameData;
using Assets.Source.Masters;

public class CargoCollider : MonoBehaviour
{

    /// <summary>
    /// Cargo leaving this trigger counts as lost in timed levels, except while logs are being
    /// loaded.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Cargo")
        {
            if (GameMaster.instance.loadLogs)
            {
                return;
            }

            if (DataContainer.instance.gameMode == DataContainer.GameModes.TIMED_LEVELS)
            {
                GameMaster.instance.CargoLost();

                // Removes only this component, so one lost cargo is reported once.
                Destroy(this);
            }

        }
    }
}
