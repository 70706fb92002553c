using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Every entry is scheduled once, in Awake. The delays run in scaled time, so while the time
    /// scale is zero they do not advance.
    /// </summary>
    public class TimedObjectActivator : MonoBehaviour
    {
        public enum Action
        {
            Activate,
            Deactivate,
            Destroy,
            ReloadLevel,
            Call
        }

        [Serializable]
        public class Entry
        {
            public GameObject target; // the game object to target
            public Action action; // the action that should be performed
            public float delay; // the delay after which the action should be performed
        }
        
        [Serializable]
        public class Entries
        {
            public Entry[] entries; // the entries that define the actions
        }

        public Entries entries = new Entries();

        private void Awake ()
        {
            // schedule the action of each entry
            foreach (var entry in entries.entries)
            {
                switch (entry.action)
                {
                    case Action.Activate:
                        StartCoroutine(Activate(entry));
                        break;

                    case Action.Deactivate:
                        StartCoroutine(Deactivate(entry));
                        break;

                    case Action.Destroy:
                        // Destroy accepts the delay directly, so this case needs no coroutine.
                        Destroy(entry.target, entry.delay);
                        break;

                    case Action.ReloadLevel:
                        StartCoroutine(ReloadLevel(entry));
                        break;
                }
            }
        }
        
        // coroutines to perform the various actions after the given time
        private IEnumerator Activate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // The target must still exist when the wait ends; a destroyed target throws here.
            entry.target.SetActive(true);
        }


        private IEnumerator Deactivate(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            entry.target.SetActive(false);
        }


        private IEnumerator ReloadLevel(Entry entry)
        {
            yield return new WaitForSeconds(entry.delay);
            // Loads whichever scene is at index 0 of the loaded scenes when this fires. LoadScene
            // then replaces every loaded scene.
            SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
        }
    }
}
