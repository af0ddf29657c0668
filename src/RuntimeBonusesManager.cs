/*
 * Whenever the game director reports a right answer, places the ByteActor at the player block's
 * snap point, facing the same way, and enables it, if an actor is assigned.
 */
using UnityEngine;

public class RuntimeBonusesManager : MonoBehaviour
{
      [SerializeField]
      private ByteActor _byteActor;
      
      void Start()
      {
            GamePlayDirector.gamePlayDirector.onRightAnswer += onRightAnswerHandler;
      }
      

      private void onRightAnswerHandler()
      {
            if (_byteActor != null)
            {
                  // The transform returned by the player block's VertexSnap supplies both the
                  // position and the facing.
                  Transform t = BlocksController.blocksController.PlayerBlock.GetComponent<VertexSnap>().GetSnapWithPoint();
                  _byteActor.transform.position = t.position;
                  _byteActor.transform.forward = t.forward;
                  _byteActor.Enable();
            }
      }
}
