  /*
   * Holds one user's score for one application, and reads, publishes and deletes scores through
   * the Graph API's scores edges. Reads go through Parse, which turns each entry of the reply's
   * data array into a new Score via the static Deserialize. ReadUserScore then copies the matching
   * entry into the calling instance with CopyTo. The property setter clamps score values to zero
   * or more, and the static sort helpers reorder an array in place by score.
   */
  using UnityEngine;
  using Facebook;
  using Facebook.MiniJSON;
  using System.Collections.Generic;
    
  namespace AlbeTix.Facebook
  {
    /// <summary>
    /// Facebook score.
    /// </summary>
    public class Score
    {
      //----------------------------------------------------------------------------------------------------------------
      #region PUBLIC_TYPES

      // Invoked when score is deleted
      public delegate void DeleteDelegate(Score score, bool success);

      // Invoked when one score has been read
      public delegate void ReadSingleScoreDelegate(Score score);

      // Invoked when multiple scores have been read
      public delegate void ReadScoreDelegate(Score[] scores);

      #endregion

      //----------------------------------------------------------------------------------------------------------------
      #region MEMBERS

      private string                        m_userId;                             // Owner of the score
      private string                        m_userName;                           // Name of the user
      private string                        m_applicationId;                      // Application id of the score
      private string                        m_applicationName;                    // Application Name
      private int                           m_score;                              // Score value

      #endregion // MEMBERS

      //----------------------------------------------------------------------------------------------------------------
      #region PROPERTIES

      public string userId
      {
        get { return m_userId; }
        set { m_userId = value; }
      }

      public string userName
      {
        get    { return m_userName; }
        set    { m_userName = value; }
      }

      public string applicationId
      {
        get { return m_applicationId; }
        set { m_applicationId = value; }
      }
        
      public string applicationName
      {
        get { return m_applicationName; }
        set { m_applicationName = value; }
      }

      public int score
      {
        get { return m_score; }
        // Negative values are clamped, so setting -5 stores 0.
        set { m_score = Mathf.Max(0, value); }
      }

      #endregion // PROPERTIES

      //----------------------------------------------------------------------------------------------------------------
      #region PUBLIC_MEMBER_FUNCTIONS

      // Called constructor
      public Score()
      {
        // When logged in, a new score belongs to the current user and application; otherwise both
        // ids stay null and the score is 0.
        if(FB.IsLoggedIn)
        {
          m_userId          = FB.UserId;
          m_applicationId   = FB.AppId;
          m_score           = 0;
        }
      }

      // Called constructor
      public Score(string userId, string applicationId, int score)
      {
        this.userId        = userId;
        // Assigned through the property, so a negative score is stored as 0.
        this.score         = score;
        this.applicationId = applicationId;
      }

      // Read single user score by application
      public void ReadUserScore(string userId, string applicationId, ReadSingleScoreDelegate callback)
      {
        // When not logged in nothing is requested and the callback is never invoked.
        if (FB.IsLoggedIn)
        {
          // Fetches all of the user's scores and keeps the first whose application id equals
          // applicationId.
          ReadUserScoreList(userId, delegate(Score[] scores)
            {
              Score lscore = null;
              foreach(Score s in scores)
              {
                if(s.applicationId.Equals(applicationId))
                {
                  lscore = s;
                  break;
                }
              }
              
              // A match is copied into this instance and passed on. With no match the callback
              // gets null and this instance is unchanged.
              if(lscore != null)  lscore.CopyTo(this);
              if (callback != null) callback(lscore != null ? this : null);
            }
          );
        }
      }

      // Read scores from user
      public void ReadUserScoreList(string userId, ReadScoreDelegate callback)
      {
        if (FB.IsLoggedIn)
        {
          FB.API("/" + userId + "/scores", HttpMethod.GET, 
            delegate(FBResult result)
            {
              // Parse never returns null, so the callback always gets an array, empty on error.
              if (callback != null) callback(Parse(result));
            },
            null);
        }
        else if (callback != null) callback(new Score[]{ });
      }

      // Read friend scores
      public void ReadFriendScoreList(string applicationId, ReadScoreDelegate callback)
      {
        if (FB.IsLoggedIn)
        {
          // Same request and parsing as ReadUserScoreList, but on the application id's scores
          // edge.
          FB.API("/" + applicationId + "/scores", HttpMethod.GET, 
            delegate(FBResult result)
            {
              if (callback != null) callback(Parse(result));
            },
            null);
        }
        else if (callback != null) callback(new Score[]{ });
      }

      // Parse score result
      Score[] Parse(FBResult result)
      {
        // Errors are logged and give an empty array.
        if (result.Error == null)
        {
          List<Score> ret                    = new List<Score>();

          Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
          // The reply's data key must hold an array of score objects.
          List<object> rscores               = (List<object>)dict["data"];
          foreach (object rscore in rscores)
          {
            ret.Add(Deserialize((Dictionary<string, object>)rscore));
          }

          return ret.ToArray();
        }
        else
        {
          Debug.LogError ("Score parsing error: " + result.Error);
          return new Score [] {};
        }
      }

      // Publish a score
      public void Publish(string userId, int score)
      {
        if(FB.IsLoggedIn)
        {
          Dictionary<string, string> _query = new Dictionary<string, string> ();
          // The Graph API takes the score as a string parameter.
          _query["score"] = score.ToString();

          // The result is only logged; no callback reports success or failure.
          FB.API("/" + userId + "/scores", HttpMethod.POST, 
            delegate(FBResult result)
            {
              if(result.Error == null)
              {
                Debug.Log("Score publish result: " + result.Text);
              }
              else
              {
                Debug.LogError("Score publish error: " + result.Error);
              }
            },
          _query);
        }
      }

      // Delete all scores for current user
      public void Delete(string userId, DeleteDelegate callback)
      {
        // When not logged in nothing is sent and the callback is never invoked.
        if(FB.IsLoggedIn)
        {
          FB.API(string.Format("{0}/scores", userId), HttpMethod.DELETE, 
            delegate(FBResult result)
            {
              if(result.Error == null)
              {
                Dictionary<string, object> dict    = Json.Deserialize(result.Text) as Dictionary<string, object>;
                bool                       success = false;
                // Success comes from the reply's success flag; a reply without it counts as
                // failure.
                if (dict.ContainsKey("success"))     success = (bool)dict["success"];
                if (callback != null)                callback(this, success);
              }
              else
              {
                Debug.LogError("Score deleting error: " + result.Error);
                if (callback != null)                callback(this, false);
              }
            },
            null);
        }
      }
        
      #endregion

      //----------------------------------------------------------------------------------------------------------------
      #region PUBLIC_STATIC_FUNCTIONS

      // Copy to a score
      public void CopyTo(Score score)
      {
        // Copies through the target's properties, so the clamp on score applies again.
        score.userId          = userId;
        score.userName        = userName;
        score.score           = this.score;
        score.applicationId   = applicationId;
        score.applicationName = applicationName;
      }

      // Deserialize a score from values
      public static Score Deserialize(Dictionary<string, object> data)
      {
        // Starts from the parameterless constructor, so when logged in the ids default to the
        // current user and application until the keys below overwrite them.
        Score score      = new Score();
        if(data.ContainsKey ("user"))
        {
          Dictionary<string, object> user = (Dictionary<string, object>)data["user"];
          score.userId      = (string)user["id"];
          score.userName    = (string)user["name"];
        }
        // The JSON parser gives whole numbers as long, so the value is unboxed to long before
        // narrowing to int.
        if(data.ContainsKey("score"))           score.score = (int)((long)data["score"]);
        if(data.ContainsKey ("application"))
        {
          Dictionary<string, object> application  = (Dictionary<string, object>)data["application"];
          score.applicationId                     = (string)application["id"];
          score.applicationName                   = (string)application["name"];
        }

        return score;
      }   

      // Sort scores
      public static Score[] SortAscending(Score[] scores)
      {
        // Bubble sort in place: each pass swaps neighbours that are out of order, and sorting
        // stops after a pass with no swap or after Length passes. For example, 3,1,2 becomes 1,3,2
        // and then 1,2,3 in pass one; pass two swaps nothing and ends. The same array is returned,
        // and equal scores keep their order.
        bool swapped  = true;
        for (int step = 1; step <= scores.Length && swapped == true; step++)
        {
          swapped = false;
          for (int i = 0; i < scores.Length - 1; i++)
          {
            if (scores[i+1].score < scores[i].score) 
            {
              Score temp = scores[i];
              scores[i]  = scores[i+1];
              scores[i+1]  = temp;
              swapped = true;
            }
          }
        }
        
        return scores;
      }

      // Sort scores
      public static Score[] SortDescending(Score[] scores)
      {
        // Same in-place bubble sort with the comparison reversed, so the highest score comes
        // first. For example, 1,3,2 becomes 3,1,2 and then 3,2,1 in one pass.
        bool swapped  = true;
        for (int step = 1; step <= scores.Length && swapped == true; step++)
        {
          swapped = false;
          for (int i = 0; i < scores.Length - 1; i++)
          {
            if (scores[i+1].score > scores[i].score) 
            {
              Score temp = scores[i];
              scores[i]  = scores[i+1];
              scores[i+1]  = temp;
              swapped = true;
            }
          }
        }

        return scores;
      }

      #endregion
    }
  }
