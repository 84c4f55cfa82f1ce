using UnityEngine;
using System.Collections.Generic;

namespace Amnesia
{
    /// <summary>
    /// DATA CLASS
    /// data class is virtualisation of xml file data.
    /// To store, easily getting and setting, when use. 
    /// </summary>
    public class DataClass
    {
        public DataClass()
        {

        }
    }

    /// <summary>
    /// Line is one part of text (line) in story sceen
    /// Many lines makeen story
    /// </summary>
    public class Line
    {
        public string textLine;

        public string actor;

        public GlobalEnum.ActorEmotion emotion;

        public List<ActionStory> actions;

        public Line()
        {
            textLine = string.Empty;
            actor = "me";
            emotion = GlobalEnum.ActorEmotion.Neutral;
            actions = new List<ActionStory>();
        }
    }

    public class Answer
    {
        public string textAnswer;

        public int idResponse;

        public List<ActionStory> actions;

        public Answer()
        {
            textAnswer = string.Empty;
            idResponse = 0;
            actions = new List<ActionStory>();
        }

    }

    /// <summary>
    /// Action story is virtualisation of action in story sceen.
    /// One action have one main function and parameter array.
    /// For example: ActionStory.setAction("deactivate_Amy") => structure of this action was
    /// function = "deactivate" and parameter = "Amy".
    /// </summary>
    public class ActionStory
    {
        /// <summary>
        /// Function from string actionStory like so : "setItemText_17_precetao..."
        /// </summary>
        public string function;

        /// <summary>
        /// List of parameters from actionStory like so : "setItemText_17_precetao..."
        /// </summary>
        public List<string> listParameter;

        public ActionStory()
        {
            function = null;
            listParameter = new List<string>();
        }

        /// <summary>
        /// This constructor read actionFormat string and convert it to action
        /// </summary>
        /// <param name="actionFormat"></param>
        public ActionStory(string actionFormat)
        {
            function = null;
            // SetAction appends to listParameter, so this constructor starts from an empty list.
            listParameter = new List<string>();

            SetAction(actionFormat);
        }

        /// <summary>
        /// The format is split on '_'. The first token is the function and the rest are parameters
        /// in order, so "setItemText_17_precetao" gives function "setItemText" and parameters "17"
        /// and "precetao". A parameter cannot contain '_'.
        /// </summary>
        public void SetAction(string actionFormat)
        {
            // proverava se da li stinuje da napravi akciju od stringa: 
            if (actionFormat != null && actionFormat != string.Empty)
            {
                string[] strAction = actionFormat.Split('_');

                if (strAction.Length > 0)
                {
                    function = strAction[0];
                    if (strAction.Length > 1)
                    {
                        for (int i = 1; i < strAction.Length; i++)
                        {
                            listParameter.Add(strAction[i]);
                        }
                    }
                    else
                    {
                        // An action without parameters is still kept, with its function set and an
                        // empty list.
                        Debug.LogError("Action bez parametara: " + actionFormat);
                    }
                }
                else
                {
                    Debug.LogError("Action invalid format: " + actionFormat);
                }
            }
            else
            {
                // For null or empty input the function stays null.
                Debug.LogError("Action prazana string.");
            }
        }
    }

    /// <summary>
    /// Story item is one part of story sceen. It is line or list of buttons (choice). 
    /// </summary>
    public class StoryItem
    {
        public GlobalEnum.StoryItemType type;


        public StoryItem()
        {
            type = GlobalEnum.StoryItemType.TheEnd;
        }

        public StoryItem(GlobalEnum.StoryItemType type)
        {
            this.type = type;
        }


    }

    /// <summary>
    /// Story line is class with list of lines. Lines is text that actors‘ say.
    /// </summary>
    public class StoryLine : StoryItem
    {

        public List<Line> listLines;

        public StoryLine()
        {
            listLines = new List<Line>();
            // Derived constructors run after the base one and overwrite type. A Narator goes from
            // TheEnd to StoryLine and finally to Narator.
            type = GlobalEnum.StoryItemType.StoryLine;
        }

    }

    public class Narator : StoryLine
    {
        public Narator()
        {
            type = GlobalEnum.StoryItemType.Narator;
        }


    }

    public class Response : StoryLine
    {
        /// <summary>
        /// Int variable of response index in main story list (Where it starts).
        /// </summary>
        public int index;

        public Response()
        {
            type = GlobalEnum.StoryItemType.Response;
            index = 0;
        }

    }

    public class Choices : StoryItem
    {
        private Answer selectedAnswer;

        public Line question;

        public List<Answer> listAnswers;

        public List<Response> listResponses;

        public Choices()
        {
            question = null;
            selectedAnswer = null;

            listAnswers = new List<Answer>();

            listResponses = new List<Response>();

            type = GlobalEnum.StoryItemType.Choices;
        }

        public void SetAnswer(int index){

            // index must be within listAnswers, otherwise this throws ArgumentOutOfRangeException.
            SetAnswer(listAnswers[index]);
        }

        public void SetAnswer(Answer answer){
            selectedAnswer = answer;
        }

        public Answer GetAnswerSelected()
        {
            // With no answer selected, the answer index stored in the story book is used. A
            // negative stored index means no answer, and null is returned.
            if (selectedAnswer == null && GlobalVariables.storyBook.GetCurrentAnswerIndex() >= 0)
            {
                SetAnswer(GlobalVariables.storyBook.GetCurrentAnswerIndex());
            }

            return selectedAnswer;
        }

        public int GetAnswerIndex()
        {
            try
            {
                // IndexOf returns -1 when no answer is selected or the answer is not in the list.
                return listAnswers.IndexOf(selectedAnswer);
            }
            catch
            {
                return -1;
            }
        }

        public Response GetResponse()
        {
            
            // idResponse indexes listResponses directly, not by answer position, and an answer
            // must already be selected.
            int index = selectedAnswer.idResponse;
            return listResponses[index];

        }

        public Line GetQuestion()
        {
            return question;
        }
    }

    public class StoryScene
    {
        public string nameChapter;
        public string nameScene;

        public List<StoryItem> listStoryItems;

        public bool isLast;
        public bool isFirst;

        public StoryScene()
        {
            nameChapter = "0";
            nameScene = "scene";
            listStoryItems = new List<StoryItem>();

            isLast = false;
            isFirst = false;
        }
    }

    public class StoryChapter
    {
        public List<StoryScene> listStoryScene;

        public Dictionary<string, string> dicNameLanguages;

        public string name;
        public GlobalEnum.ChapterStatus state;

        public string linkios;
        public string linkgp;

        public StoryChapter()
        {
            listStoryScene = new List<StoryScene>();
            dicNameLanguages = new Dictionary<string, string>();

            name = "0";
            // New chapters start locked.
            state = GlobalEnum.ChapterStatus.Lock;

            linkios = string.Empty;
            linkgp = string.Empty;
        }
    }
}
