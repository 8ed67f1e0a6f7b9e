/*
 * Fetches the selected high-score board from GameSparks and fills a scrolling grid with one row
 * per player, then scrolls to and highlights the signed-in player's row. GetLeaderboard destroys
 * the old rows, builds the board's short code from the selected type and the current UTC date, and
 * sends the request. GetLeaderboardResponse later builds the rows, an error row or an empty-board
 * message, and allows refreshing again. The next and previous buttons cycle the selected type,
 * save it in PlayerPrefs and fetch again, but only while no request is pending.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardScript : MonoBehaviour
{
    public GameObject leaderboardEntryPrefab;
    public GameObject leaderboardErrorPrefab;

    public GridLayoutGroup leaderboardGrid;
    /// <summary>
    /// Static, so every instance shares these rows and the list outlives this object. It holds
    /// every GameObject now under the grid: GetLeaderboard destroys them and findUser searches
    /// them. 30 is only the starting capacity.
    /// </summary>
    private static readonly List<GameObject> entries = new List<GameObject>(30);

    private ScrollRect scrollRect;
    private RectTransform contentPanel;

    public LeaderboardType currentLeaderboardType;
    public TextMeshProUGUI leaderboardTypeText;

    /// <summary>
    /// Number of rows asked for in each request.
    /// </summary>
    private int numberOfEntries = 100;

    private System.Action<LeaderboardDataResponse> responseCallback;
    /// <summary>
    /// False from the moment a request is sent until its response is handled, so the arrow buttons
    /// cannot start a second, overlapping fetch.
    /// </summary>
    private bool canRefreshLeaderboard = true;

    public void Awake()
    {
        //Find ScrollRect
        scrollRect = gameObject.GetComponentInChildren<ScrollRect>();

        //Find Content Panel RectTransform
        contentPanel = gameObject.GetComponentInChildren<GridLayoutGroup>().gameObject.GetComponent<RectTransform>();

        // A missing key reads as 0, so the first run shows whichever type has value 0.
        currentLeaderboardType = (LeaderboardType) PlayerPrefs.GetInt("CurrentLeaderboardType");

        // Cached once, so each Send reuses the same delegate instead of converting the method
        // group again on every request.
        responseCallback = GetLeaderboardResponse;
    }

    public void GetLeaderboard()
    {
        canRefreshLeaderboard = false;

        // Old rows, including any error row, are destroyed before the request goes out. The grid
        // stays empty while waiting, and the response handler can treat entries as holding only
        // the new board.
        for(int i = 0; i < entries.Count; i++)
        {
            Destroy(entries[i]);
        }

        entries.Clear();

        StringBuilder shortCode = new StringBuilder();

        if(currentLeaderboardType == LeaderboardType.AllTime)
        {
            shortCode.Append("highScoreLeaderboard");
            leaderboardTypeText.text = "All Time";
        }
        else if(currentLeaderboardType == LeaderboardType.Survival)
        {
            shortCode.Append("highScoreLeaderboardSurvival");
            leaderboardTypeText.text = "Survival";
        }
        else
        {
            // Dated boards use UTC with the time cut off, so every player lands in the same day,
            // week and month whatever their time zone.
            System.DateTime now = System.DateTime.UtcNow;
            now = new System.DateTime(now.Year, now.Month, now.Day);

            if(currentLeaderboardType == LeaderboardType.Daily)
            {
                // The short code is the board name plus a date suffix; for example, the 5th day of
                // the 7th month gives a yyyyMMdd suffix ending in 0705.
                shortCode.Append("highScoreLeaderboardDaily.day.").Append(now.ToString("yyyyMMdd", CultureInfo.InvariantCulture));
                leaderboardTypeText.text = "Daily";
            }
            else if(currentLeaderboardType == LeaderboardType.Weekly)
            {
                CultureInfo cultureInfo = CultureInfo.InvariantCulture;
                // Weeks come from the invariant (Gregorian) calendar, with Monday as the first day and
                // week 1 being the week that holds 1 January. The number is padded to two digits,
                // so week 7 appends the year and then 07.
                int currentWeek = cultureInfo.Calendar.GetWeekOfYear(now, CalendarWeekRule.FirstDay, System.DayOfWeek.Monday);

                shortCode.Append("highScoreLeaderboardWeekly.week.").Append(now.Year.ToString()).Append(currentWeek.ToString("00"));
                leaderboardTypeText.text = "Weekly";
            }
            else if(currentLeaderboardType == LeaderboardType.Monthly)
            {
                shortCode.Append("highScoreLeaderboardMonthly.month.").Append(now.ToString("yyyyMM", CultureInfo.InvariantCulture));
                leaderboardTypeText.text = "Monthly";
            }
        }

        string builtShortCode = shortCode.ToString();

        // The answer arrives later through GetLeaderboardResponse; nothing here waits for it.
        new LeaderboardDataRequest().SetLeaderboardShortCode(builtShortCode).SetEntryCount(numberOfEntries).Send(responseCallback);
    }

    private void GetLeaderboardResponse(LeaderboardDataResponse response)
    {
        // A failed request shows the error prefab with its own default text.
        if (response.HasErrors)
        {
            GameObject errorRow = Instantiate(leaderboardErrorPrefab);
            errorRow.transform.SetParent(leaderboardGrid.transform, false);
            entries.Add(errorRow);
        }
        else
        {
            foreach (LeaderboardDataResponse._LeaderboardData entry in response.Data)
            {
                GameObject entryRow = Instantiate(leaderboardEntryPrefab);

                // Each field is set on the fresh instance before it joins the grid; rank and score
                // become text through string concatenation.
                entryRow.GetComponent<LeaderboardEntryScript>().userID = entry.UserId;
                entryRow.GetComponent<LeaderboardEntryScript>().rankString = "" + entry.Rank;
                entryRow.GetComponent<LeaderboardEntryScript>().usernameString = entry.UserName;
                entryRow.GetComponent<LeaderboardEntryScript>().scoreString = "" + entry.GetNumberValue("score");

                entryRow.transform.SetParent(leaderboardGrid.transform, false);
                entries.Add(entryRow);
            }

            // entries was emptied when the request was sent, so this count is only the rows added
            // above.
            if (entries.Count > 0)
            {
                // A second request fetches the signed-in player's user id so the view can jump to
                // their row. It completes after canRefreshLeaderboard is already true again.
                new AccountDetailsRequest().Send((AccountDetailsResponse userResponse) =>
                {
                    if (!userResponse.HasErrors)
                    {
                        RectTransform user = findUser(userResponse.UserId);

                        if (user != null)
                        {
                            // Forces the grid to lay out the new rows now; without this, their
                            // positions would still be the stale, unlaid-out ones.
                            Canvas.ForceUpdateCanvases();

                            scrollRect.verticalNormalizedPosition = 0f;
                            // Sets the content's local position to the offset between the content
                            // and the user's row, both measured in the scroll view's space. For
                            // example, with the content at y 0 and the row at y -400, the content
                            // moves to y 400, which brings the row up by its depth.
                            contentPanel.localPosition = (Vector2) scrollRect.transform.InverseTransformPoint(contentPanel.position) - (Vector2) scrollRect.transform.InverseTransformPoint(user.transform.position);
                        }
                    }
                });
            }
            else
            {
                GameObject emptyError = Instantiate(leaderboardErrorPrefab);
                TextMeshProUGUI errorText = emptyError.GetComponent<TextMeshProUGUI>();

                errorText.text = "Leaderboard is empty.\n\nBe the first to set the highest scores!";

                emptyError.transform.SetParent(leaderboardGrid.transform, false);
                entries.Add(emptyError);
            }
        }

        // Reached on every path, including errors, so the arrows work again once any response
        // arrives.
        canRefreshLeaderboard = true;
    }

    /// <summary>
    /// Returns the first row whose userID equals ID and, as a side effect, tints that row green.
    /// Returns null when the player isn't among the returned rows.
    /// </summary>
    public RectTransform findUser(string ID)
    {
        for(int i = 0; i < entries.Count; i++)
        {
            GameObject entryObject = entries[i];

            if(entryObject.GetComponent<LeaderboardEntryScript>().userID.Equals(ID))
            {
                entryObject.GetComponent<Image>().color = ColorManager.GetColor(Colors.Green);

                return entryObject.GetComponent<RectTransform>();
            }
        }

        return null;
    }

    //Updates Leaderboard to go to the next leaderboard type
    public void GoToNextLeaderboard()
    {

        if (canRefreshLeaderboard)
        {

            // Wraps from the last type to the first. The last type is taken as the name count
            // minus one, so this relies on the enum values running 0, 1, 2 and so on without gaps.
            if (currentLeaderboardType == (LeaderboardType)System.Enum.GetNames(typeof(LeaderboardType)).Length - 1)
            {
                currentLeaderboardType = 0;
            }
            else
            {
                currentLeaderboardType += 1;
            }

            PlayerPrefs.SetInt("CurrentLeaderboardType", (int)currentLeaderboardType);

            GetLeaderboard();
        }

        // The click sound plays even when the tap is ignored during a pending request.
        SoundManager.instance.playClickSound();
    }

    //Updates Leaderboard to go to the previous leaderboard type
    public void GoToPreviousLeaderboard()
    {

        if (canRefreshLeaderboard)
        {

            if (currentLeaderboardType == 0)
            {
                // Wraps from the first type to the last, under the same rule of gap-free values
                // from 0.
                currentLeaderboardType = (LeaderboardType)(System.Enum.GetNames(typeof(LeaderboardType)).Length - 1);
            }
            else
            {
                currentLeaderboardType -= 1;
            }

            PlayerPrefs.SetInt("CurrentLeaderboardType", (int)currentLeaderboardType);

            GetLeaderboard();
        }

        SoundManager.instance.playClickSound();
        
    }

}
