-- Stored procedures that Infra.Helper calls, for PostgreSQL (the Oracle stand-in calls PKG.PROC as
-- function pkg.proc; a refcursor OUT parameter gives the reader's rows; UDTs arrive as jsonb).
CREATE TABLE IF NOT EXISTS dual (dummy varchar(1));
INSERT INTO dual SELECT 'X' WHERE NOT EXISTS (SELECT 1 FROM dual);
