using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class QuestionnaireResponse
{
    public string timestamp;
    public List<int> responses = new List<int>();
}

public class QuestionManager : MonoBehaviour
{
    [Serializable]
    public class QuestionBlock
    {
        public string questionText;
        public ToggleGroup toggleGroup; 
    }

    /// <summary>
    /// This nested type is the one SubmitResponses uses, not the top-level class of the same name.
    /// </summary>
    [Serializable]
    public class QuestionnaireResponse
    {
        public string timestamp;
        public List<int> responses = new List<int>();
    }

    public List<QuestionBlock> questions;
    public Button submitButton;

    void Start()
    {
        // Hook up submit button
        submitButton.onClick.AddListener(SubmitResponses);
    }

    /// <summary>
    /// Writes one JSON line per submission, with one entry per question in list order, so indexes
    /// line up across lines.
    /// </summary>
    void SubmitResponses()
    {
        QuestionnaireResponse response = new QuestionnaireResponse();
        response.timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        foreach (var question in questions)
        {
            Toggle selected = null;

            // Find selected toggle in the group
            foreach (var toggle in question.toggleGroup.ActiveToggles())
            {
                selected = toggle;
                break; // Only one toggle is selected at a time in a ToggleGroup
            }

            if (selected != null)
            {
                // Get the TextMeshProUGUI inside the selected toggle
                TextMeshProUGUI tmpText = selected.GetComponentInChildren<TextMeshProUGUI>();

                int value;
                // The answer is the toggle label parsed as an integer; non-numeric labels record
                // -1, same as no selection.
                if (tmpText != null && int.TryParse(tmpText.text, out value))
                {
                    response.responses.Add(value);
                }
                else
                {
                    // -1 marks an invalid or missing answer, so real answers must never be -1.
                    response.responses.Add(-1); // fallback if no valid number
                }
            }
            else
            {
                response.responses.Add(-1); // fallback if nothing selected
            }
        }

        // Convert to JSON
        string json = JsonUtility.ToJson(response);

        // Save outside Unity's Assets folder
        string path = Path.Combine(Application.dataPath, "../questionnaire_log.jsonl");

        // Appending keeps earlier responses; each line is a separate JSON object.
        File.AppendAllText(path, json + "\n");

        Debug.Log("✅ Response appended to log: " + path);
    }
}
