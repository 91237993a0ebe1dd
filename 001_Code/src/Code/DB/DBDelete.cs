/*
 * Deletes job offers, search agents, resume documents and resume-state links from the SQLite
 * database, and retires a resume by flagging it deleted and removing its documents and document
 * folder. Each method opens its own read-write connection, runs parameterized SQL and closes it,
 * so the methods share no state and need no call order. T is only the key type for the id-based
 * deletes. Each method catches SqliteException: the void ones then return silently, and the bool
 * ones return false.
 */
using Microsoft.Data.Sqlite;
using ResumeManagerApp.Code.Models;

namespace ResumeManagerApp.Code.DB;

public class DBDelete<T>
{
    public static void DeleteJobOffer(T id)
    {
        try
        {
            // ReadWrite opens an existing database file without creating one, so a missing file
            // fails at Open with a SqliteException that the catch absorbs.
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            using (var connection = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                string commandText = "DELETE FROM tbl_job_offers WHERE Id = @id";
                connection.Open();
                SqliteCommand command = new(commandText, connection);
                // A null id is bound as SQL NULL, and Id = NULL matches no row, so nothing is
                // deleted.
                command.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
                command.ExecuteNonQuery();
                connection.Close();
            }
        }
        catch (SqliteException)
        {
            return;
        }
    }

    public static void DeleteSearchAgent(T id)
    {
        try
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            using (var connection = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                string commandText = "DELETE FROM tbl_jobs_exchange WHERE Id = @id";
                connection.Open();
                SqliteCommand command = new(commandText, connection);
                command.Parameters.AddWithValue("@id", (object)id ?? DBNull.Value);
                command.ExecuteNonQuery();
                connection.Close();
            }
        }
        catch (SqliteException)
        {
            return;
        }
    }

    /// <summary>
    /// Soft-deletes the resume row (IsDeleted = 1) but removes its document rows and folder
    /// outright. The two statements share one connection but no transaction, so if the second fails
    /// the resume stays flagged while its documents remain.
    /// </summary>
    public static void DeleteResumeDetails(T resumeId)
    {
        try
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            using (var connection = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                connection.Open();
                string commandText = "UPDATE tbl_resumes SET IsDeleted = 1 WHERE Id = @resume_id";
                SqliteCommand command = new(commandText, connection);
                command.Parameters.AddWithValue("@resume_id", (object)resumeId ?? DBNull.Value);
                command.ExecuteNonQuery();

                string deleteDocsText = "DELETE FROM tbl_resume_docs WHERE Resume_Id = @resume_id";
                SqliteCommand deleteDocsCommand = new(deleteDocsText, connection);
                deleteDocsCommand.Parameters.AddWithValue("@resume_id", (object)resumeId ?? DBNull.Value);
                deleteDocsCommand.ExecuteNonQuery();
                connection.Close();

                // The folder path is DocsDirectory with the key's text appended, e.g. key 5 gives
                // DocsDirectory + "5", so DocsDirectory needs a trailing separator. The recursive
                // delete removes the folder's files too, and IO errors aren't caught here.
                if (Directory.Exists(DBLayer.DocsDirectory + resumeId))
                    Directory.Delete(DBLayer.DocsDirectory + resumeId, true);
            }
        }
        catch (SqliteException)
        {
            return;
        }
    }

    /// <summary>
    /// Removes the one link matching both ids. True only means no SqliteException occurred; it is
    /// also returned when no row matched.
    /// </summary>
    public static bool DeleteResumeStatesOptions(ResumeState resumeState)
    {
        try
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            using (var connection = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                string commandText = "DELETE FROM tbl_resume_states WHERE Resume_Id = @resume_id AND State_Id = @state_id";
                connection.Open();
                SqliteCommand command = new(commandText, connection);
                command.Parameters.AddWithValue("@resume_id", resumeState.ResumeId);
                command.Parameters.AddWithValue("@state_id", resumeState.StateId);
                command.ExecuteNonQuery();

                connection.Close();
            }
        }
        catch (SqliteException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requires both the document Id and its ResumeId to match, so a document can't be removed
    /// under the wrong resume; only the row is deleted, and no file is touched.
    /// </summary>
    public static bool DeleteResumeDocument(Document document)
    {
        try
        {
            SqliteConnectionStringBuilder connectionStringBuilder = new()
            {
                DataSource = DBLayer.DataBaseDirectory,
                Mode = SqliteOpenMode.ReadWrite
            };

            using (var connection = new SqliteConnection(connectionStringBuilder.ConnectionString))
            {
                string commandText = "DELETE FROM tbl_resume_docs WHERE Id = @doc_id AND Resume_Id = @resume_id";
                connection.Open();
                SqliteCommand command = new(commandText, connection);
                command.Parameters.AddWithValue("@doc_id", document.Id);
                command.Parameters.AddWithValue("@resume_id", document.ResumeId);
                command.ExecuteNonQuery();

                connection.Close();
            }
        }
        catch (SqliteException)
        {
            return false;
        }

        return true;
    }
}
