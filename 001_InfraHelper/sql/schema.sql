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
-- One row per locked record. pkg_lock.lockcommon: p_action CHECK / ACQUIRE / RELEASE on the row that p_lock_obj
-- (TYPE_LOCK_OBJ as json) names by tbl_name and row_id, for its lock_by. A row another user locked less than
-- p_elapsed_time minutes ago is refused (err_code 20100); the holder may re-acquire; release frees it.
-- The cursor gives one row: the holder (lock_uid, lock_by, ...) and err_code / err_msg.
CREATE SCHEMA IF NOT EXISTS pkg_lock;
CREATE TABLE IF NOT EXISTS lock_rec (
    lock_uid bigserial, tbl_name varchar(128) NOT NULL, row_id varchar(128) NOT NULL, seq_no numeric,
    lock_by varchar(64), updt_stamp timestamp, group_key bigint, process_typ varchar(10), agent_uid bigint,
    session_uid bigint, program varchar(128), client_ip varchar(64), PRIMARY KEY (tbl_name, row_id));
CREATE OR REPLACE FUNCTION pkg_lock.lockcommon(p_action varchar, p_lock_obj jsonb, p_elapsed_time integer,
    OUT p_ref_cursor refcursor) LANGUAGE plpgsql AS $$
DECLARE
    v_obj lock_rec := jsonb_populate_record(NULL::lock_rec, p_lock_obj);
    v_rec lock_rec;
    v_err_code varchar;
    v_err_msg varchar;
BEGIN
    PERFORM pg_advisory_xact_lock(hashtext(v_obj.tbl_name || '/' || v_obj.row_id));
    SELECT * INTO v_rec FROM lock_rec WHERE tbl_name = v_obj.tbl_name AND row_id = v_obj.row_id;
    IF v_rec.lock_by <> v_obj.lock_by AND v_rec.updt_stamp > localtimestamp - make_interval(mins => p_elapsed_time) THEN
        v_err_code := '20100';
        v_err_msg := 'Record locked by ' || v_rec.lock_by;
    ELSIF upper(p_action) = 'ACQUIRE' THEN
        INSERT INTO lock_rec (tbl_name, row_id, seq_no, lock_by, updt_stamp, group_key, process_typ, agent_uid,
                              session_uid, program, client_ip)
        VALUES (v_obj.tbl_name, v_obj.row_id, v_obj.seq_no, v_obj.lock_by, localtimestamp, v_obj.group_key,
                v_obj.process_typ, v_obj.agent_uid, v_obj.session_uid, v_obj.program, v_obj.client_ip)
        ON CONFLICT (tbl_name, row_id) DO UPDATE SET (seq_no, lock_by, updt_stamp, group_key, process_typ, agent_uid,
            session_uid, program, client_ip) = (EXCLUDED.seq_no, EXCLUDED.lock_by, EXCLUDED.updt_stamp,
            EXCLUDED.group_key, EXCLUDED.process_typ, EXCLUDED.agent_uid, EXCLUDED.session_uid, EXCLUDED.program,
            EXCLUDED.client_ip)
        RETURNING * INTO v_rec;
    ELSIF upper(p_action) = 'RELEASE' THEN
        DELETE FROM lock_rec WHERE tbl_name = v_obj.tbl_name AND row_id = v_obj.row_id RETURNING * INTO v_rec;
    END IF;
    OPEN p_ref_cursor FOR SELECT v_rec.lock_uid AS lock_uid, v_rec.lock_by AS lock_by,
        v_rec.process_typ AS process_typ, v_rec.agent_uid AS agent_uid, v_rec.session_uid AS session_uid,
        v_rec.program AS program, v_rec.client_ip AS client_ip, v_err_code AS err_code, v_err_msg AS err_msg;
END $$;

-- The example site's one message (example/Models/HomeViewModel.cs, InfraRequired MessageId 1).
INSERT INTO pkg_logger.app_message (error_id, error_appl, error_typ, dscr) VALUES (1, 'EXAMPLE', 'E', 'Please enter your name.')
ON CONFLICT (error_id) DO NOTHING;
