/*
 * Keeps named teams of characters and the alliance lists between them. TeamManager maps ids to
 * Team objects and creates a team on first lookup, so GetTeamById, AddCharacterToTeam and
 * GetTeamMembers always get a team. Each Team holds its members and subscribes to a member's death
 * event when adding it, so a dying character drops out by itself. Alliances are one-way lists of
 * team ids held by each team. CreateAllies and RemoveAllies set or clear them in both directions
 * across a group.
 */
using UnityEngine;
using System.Collections.Generic;

public class Team
{
    string m_id;
    List<Character> m_members;
    List<string> m_alliedTeamIds;

    public Team(string id)
    {
        m_members = new List<Character>();
        m_alliedTeamIds = new List<string>();
        m_id = id;
    }

    public string Id { get { return m_id; } }

    public List<Character> Members { get { return m_members; } }

    /// <summary>
    /// A linear scan using the list's equality comparison.
    /// </summary>
    public bool ContainsMember(Character character)
    {
        return m_members.Contains(character);

    }
    public void AddMember(Character character)
    {
        // Check if character is already a member
        if (ContainsMember(character))
        {
            return;
        }

        // Subscribe to character death event
        character.OnCharacterDeath += OnCharacterDeath;

        // Add character to team
        m_members.Add(character);

        
    }

    public void RemoveMember(Character character)
    {
        // Check if character is not a member
        if (!ContainsMember(character))
        {
            return;
        }

        // Unsubscribe from character death event
        character.OnCharacterDeath -= OnCharacterDeath;

        // Remove character from team
        m_members.Remove(character);
    }

    /// <summary>
    /// RemoveMember also unsubscribes, so a death clears the membership exactly once.
    /// </summary>
    void OnCharacterDeath(Character character)
    {
        RemoveMember(character);
    }

    public void AddAlliedTeam(string teamId)
    {
        // Skipping known ids keeps the list free of duplicates.
        if (m_alliedTeamIds.IndexOf(teamId) != -1)
        {
            return;
        }
        m_alliedTeamIds.Add(teamId);

    }

    public void RemoveAlliedTeam(string teamId)
    {
        // Removes the first match; an id that is not present is ignored.
        m_alliedTeamIds.Remove(teamId);

    }

    public bool IsAllied(string teamId)
    {
        return m_alliedTeamIds.IndexOf(teamId) != -1;

    }
        

}

public class TeamManager
{
    Dictionary<string, Team> m_teams;

    public TeamManager()
    {
        m_teams = new Dictionary<string, Team>();
    }

    /// <summary>
    /// Returns the live dictionary itself, so changes by callers affect this manager.
    /// </summary>
    public Dictionary<string, Team> Teams { get { return m_teams; } }

    public Team GetTeamById(string id)
    {
        if (!m_teams.ContainsKey(id)) {
            CreateTeam(id);
        }

        return m_teams[id];
    }
        

    /// <summary>
    /// Returns null for an existing id, whereas GetTeamById returns the existing team.
    /// </summary>
    public Team CreateTeam(string id)
    {
        // Check if team already exists
        if (m_teams.ContainsKey(id)) {
            return null;
        }

        Team team = new Team(id);
        m_teams[id] = team;
        return team;
    }

    public void AddCharacterToTeam(string teamId, Character character) {
        Team team = GetTeamById( teamId );

        team.AddMember( character );
        // Records the team id on the character after it joins.
        character.TeamId = teamId;
    }

    public List<Character> GetTeamMembers(string teamId)
    {
        Team team = GetTeamById( teamId );
        return team.Members;
    }

    /// <summary>
    /// Links every ordered pair in the group. For ids A, B, C: A gains B and C, B gains A and C,
    /// and C gains A and B. The lookup creates any missing team.
    /// </summary>
    public void CreateAllies(string[] ids)
    {
        Team team;
        int count = ids.Length;
        for (int i=0; i<count; ++i) {
            team = GetTeamById( ids[i] );
            for (int j=0; j<count; ++j) {
                if (i == j) {
                    continue;
                }
                team.AddAlliedTeam( ids[j] );
            }
        }

    }

    /// <summary>
    /// The mirror of CreateAllies: unlinks every pair in the group both ways, and alliances with
    /// teams outside the array stay.
    /// </summary>
    public void RemoveAllies(string[] ids)
    {
        Team team;
        int count = ids.Length;
        for (int i=0; i<count; ++i) {
            team = GetTeamById( ids[i] );
            for (int j=0; j<count; ++j) {
                if (i == j) {
                    continue;
                }
                team.RemoveAlliedTeam( ids[j] );
            }
        }
    }
        
}
