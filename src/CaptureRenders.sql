-- CaptureRenders database: one row per capture request, stored by DBConnection.UpdateCutscene.
CREATE TABLE CaptureRequests (
    ID int IDENTITY PRIMARY KEY,
    ProjectID int NOT NULL,
    Name nvarchar(256) NOT NULL,
    CaptureRequested datetime NOT NULL,
    FBXFile nvarchar(1024) NOT NULL,
    FBXRev int NOT NULL
);
GO

CREATE PROCEDURE SetCaptureRequest
    @ProjectID int, @Name nvarchar(256), @CaptureRequested datetime, @FBXFile nvarchar(1024), @FBXRev int
AS
    INSERT INTO CaptureRequests (ProjectID, Name, CaptureRequested, FBXFile, FBXRev)
    VALUES (@ProjectID, @Name, @CaptureRequested, @FBXFile, @FBXRev);
GO
