using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pauses and resumes everything registered with AddToPause.
/// </summary>
public class PauseManager : Singleton<PauseManager> {
    private List<IPausable> pausables = new List<IPausable>();

    public void AddToPause(IPausable p) {
        pausables.Add(p);
    }

    public void Pause() {
        foreach (IPausable p in live()) {
            p.OnPause();
        }
    }

    public void Resume() {
        foreach (IPausable p in live()) {
            p.OnResume();
        }
    }

    private List<IPausable> live() {
        // Destroyed objects drop out of the list.
        pausables.RemoveAll(p => (p as Object) == null);
        return new List<IPausable>(pausables);
    }
}
