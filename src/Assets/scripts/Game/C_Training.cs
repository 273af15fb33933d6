/*
 * Shows one training step at a time, walking through TaskObjects in array order and activating
 * only the current one.
 */
using UnityEngine;

namespace Assets.scripts.Game
{
    class C_Training : MonoBehaviour
    {
        public GameObject[] TaskObjects;
        public int _index = -1;


        // Use this for initialization
        void Start()
        {

            StartNewTask();
        }

        // Method checking allow of new task
        public void TaskComplete()
        {
            // With three tasks, Start shows task 0. The third TaskComplete moves the index to 3,
            // hides task 2 and activates nothing. Any later call is then ignored.
            if (_index != TaskObjects.Length)
            {
                StartNewTask();
            }
        }

        private void StartNewTask()
        {
            _index++;

            if (_index != 0)
            {
                TaskObjects[_index - 1].SetActive(false);
            }

            if (_index != TaskObjects.Length)
            {
                TaskObjects[_index].SetActive(true);
            }
        }
    }

}
