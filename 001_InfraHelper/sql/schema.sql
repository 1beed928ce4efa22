-- Stored procedures that Infra.Helper calls, for PostgreSQL (the Oracle stand-in calls PKG.PROC as
-- function pkg.proc; a refcursor OUT parameter gives the reader's rows; UDTs arrive as jsonb).
-- Loaded on every start (scripts/db.sh), so each statement may run again.
SET client_min_messages = warning;
CREATE TABLE IF NOT EXISTS dual (dummy varchar(1));
INSERT INTO dual SELECT 'X' WHERE NOT EXISTS (SELECT 1 FROM dual);

-- Change notification (AppCacheDependency through the stand-in's OracleDependency): a table with this
-- trigger tells its listeners, on channel infra_change, that its rows changed.
CREATE OR REPLACE FUNCTION notify_change() RETURNS trigger LANGUAGE plpgsql AS $$
BEGIN
    PERFORM pg_notify('infra_change', TG_TABLE_SCHEMA || '.' || TG_TABLE_NAME);
    RETURN NULL;
END $$;

-- SYSTEM_PKS.set_user: the logged-on user of the database session, for audit columns.
CREATE SCHEMA IF NOT EXISTS system_pks;
CREATE TABLE IF NOT EXISTS system_pks.session_user_log (pid integer PRIMARY KEY, logon_id varchar(100), set_on timestamp);
CREATE OR REPLACE FUNCTION system_pks.set_user(p_user varchar) RETURNS void LANGUAGE sql AS $$
    INSERT INTO system_pks.session_user_log (pid, logon_id, set_on) VALUES (pg_backend_pid(), p_user, now())
    ON CONFLICT (pid) DO UPDATE SET logon_id = EXCLUDED.logon_id, set_on = EXCLUDED.set_on;
$$;

-- PKG_LOGGER: messages (DBMessage) and the database session (DataBaseSession).
CREATE SCHEMA IF NOT EXISTS pkg_logger;
CREATE TABLE IF NOT EXISTS pkg_logger.app_message (
    error_id integer PRIMARY KEY, error_appl varchar(20), error_typ varchar(20), choice_0 varchar(100),
    choice_1 varchar(100), choice_2 varchar(100), dscr varchar(2000), gen_cat varchar(20), aoc_code varchar(20));
DROP TRIGGER IF EXISTS app_message_change ON pkg_logger.app_message;
CREATE TRIGGER app_message_change AFTER INSERT OR UPDATE OR DELETE ON pkg_logger.app_message
    FOR EACH STATEMENT EXECUTE FUNCTION notify_change();
CREATE OR REPLACE FUNCTION pkg_logger.readmessage(OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
BEGIN
    OPEN p_ref_cursor FOR SELECT error_id, error_appl, error_typ, choice_0, choice_1, choice_2, dscr, gen_cat, aoc_code
        FROM pkg_logger.app_message ORDER BY error_id;
END $$;

CREATE TABLE IF NOT EXISTS pkg_logger.app_session (
    session_id varchar(100), session_key varchar(200), session_value text, PRIMARY KEY (session_id, session_key));
CREATE OR REPLACE FUNCTION pkg_logger.addsession(p_session_id varchar, p_session_key varchar, p_session_value text)
RETURNS void LANGUAGE sql AS $$
    INSERT INTO pkg_logger.app_session (session_id, session_key, session_value) VALUES (p_session_id, p_session_key, p_session_value)
    ON CONFLICT (session_id, session_key) DO UPDATE SET session_value = EXCLUDED.session_value;
$$;
CREATE OR REPLACE FUNCTION pkg_logger.readsession(p_session_id varchar, p_session_key varchar, OUT p_ref_cursor refcursor)
LANGUAGE plpgsql AS $$
BEGIN
    OPEN p_ref_cursor FOR SELECT session_value FROM pkg_logger.app_session
        WHERE session_id = p_session_id AND session_key = p_session_key;
END $$;
CREATE OR REPLACE FUNCTION pkg_logger.removesession(p_session_id varchar, p_session_key varchar) RETURNS void LANGUAGE sql AS $$
    DELETE FROM pkg_logger.app_session WHERE session_id = p_session_id AND session_key = p_session_key;
$$;
CREATE OR REPLACE FUNCTION pkg_logger.removeallsession(p_session_id varchar) RETURNS void LANGUAGE sql AS $$
    DELETE FROM pkg_logger.app_session WHERE session_id = p_session_id;
$$;

-- GetSequences: 'Seq1:2;Seq2:1' -> 'Seq1:11,12;Seq2:5', the values drawn from the sequences so named.
CREATE OR REPLACE FUNCTION getsequences(p_seq_info varchar, OUT p_result varchar) LANGUAGE sql AS $$
    SELECT string_agg(s.req[1] || ':' || (SELECT string_agg(v::text, ',' ORDER BY v)
        FROM (SELECT nextval(s.req[1]) AS v FROM generate_series(1, s.req[2]::integer)) n), ';' ORDER BY r.ord)
    FROM regexp_split_to_table(p_seq_info, ';') WITH ORDINALITY AS r(pair, ord), LATERAL string_to_array(r.pair, ':') AS s(req)
    WHERE r.pair <> '';
$$;

-- locks
