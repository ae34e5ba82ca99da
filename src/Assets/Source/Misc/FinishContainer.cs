/*
 * Marks a finish zone. Its child arrow bobs above the zone outside free ride. A player entering
 * during play wins a career level, and cargo dropped in during free ride is removed in exchange
 * for cash.
 */
using UnityEngine;
using Assets.Source.Masters;
using Assets.Source.DataControl.GameData;

namespace Assets.Source.Misc
{
    public class FinishContainer : MonoBehaviour
    {
        public GameObject arrow;
        public float movementDistance = 0.3f;
        public Vector3 defPos = new Vector3(0, 0.2f, 0);
        private float multiplier = 1;

        void Start()
        {
            arrow = transform.FindChild("ArrowGO").gameObject;
            arrow.SetActive(true);

            // The arrow's world position at start replaces the inspector default and becomes the
            // rest height for the bobbing.
            defPos = arrow.transform.position;
        }

        void Update()
        {
            if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE) return;

            // Eases the arrow toward a point movementDistance above or below rest. With 0.3 it
            // turns down once it climbs more than 0.27 above rest and turns up again as soon as it
            // drops below rest, so it bobs roughly between the two.
            var distance = defPos.y - arrow.transform.position.y;
            arrow.transform.position = Vector3.Lerp(arrow.transform.position, new Vector3(defPos.x, defPos.y + movementDistance * multiplier, defPos.z), Time.deltaTime * 3);

            if ((distance * (-1)) > (movementDistance * 0.9f) * multiplier)
            {
                if ((distance * (-1)) > 0)
                {
                    multiplier = -1;
                }
                if ((distance * (-1)) < 0)
                {
                    multiplier = 1;
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Player")
            {
                if (GameMaster.instance.gameState == GameMaster.GameState.Play)
                {
                    if(DataContainer.instance.gameMode == DataContainer.GameModes.CAREERMODE)
                    {
                        arrow.SetActive(false);
                        GameMaster.instance.ChangeGameState(GameMaster.GameState.Win);
                    }
                }
            }

            if (other.tag == "Cargo")
            {
                if (GameMaster.instance.gameState == GameMaster.GameState.Play)
                {
                    if (DataContainer.instance.gameMode == DataContainer.GameModes.FREERIDE)
                    {
                        // In free ride, each cargo object that enters during play is destroyed and
                        // adds 100 to the player's cash.
                        Destroy(other.gameObject);
                        DataContainer.instance.userCash += 100;
                    }
                }
            }
        }
    }
}
