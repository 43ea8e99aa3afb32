/*
 * Groups the end-of-day report: Initialize builds the objectives list, and Refresh updates the
 * main info, objectives and activities sections in that order.
 */
using UnityEngine;

public class OverallReportPanel : MonoBehaviour {
    [SerializeField]
    private ObjectivesPanel _objectivesPanel;
    [SerializeField]
    private MainInfoReport _mainInfoReport;
    [SerializeField]
    private ActivitiesReport _activitiesReport;

    public void Initialize() {
        _objectivesPanel.Initialize();
    }

    public void Refresh() {
        _mainInfoReport.Refresh();
        _objectivesPanel.Refresh();
        _activitiesReport.Refresh();
    }
}
